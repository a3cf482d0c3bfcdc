/*
 * Keeps the owner's magic items as pooled models in a ring that spins around the owner, and each
 * frame lets every item decide whether to strike. ChangeFabao reconciles the ring with the ID list
 * in the owner's data, keeping models whose ID is still present, pooling the rest and loading new
 * ones asynchronously, re-ranking as each arrives. RankPostion spaces the items evenly,
 * RotateFabao turns the holder and AttackTarget feeds each item a target or null. listCurrentFabao
 * is shared by these and by the load callbacks, and holds only models that have finished loading.
 */
namespace GameMain
{
    using WeltaVel;
    using static DTFabao;
    using LitJson;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 法宝管理组件(监听修仙的法宝变化)
    /// </summary>
    public class PartFabao : MonoBehaviour
    {
        private StateBehaviour SB;

        private List<FabaoObj> listCurrentFabao = new List<FabaoObj>();

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(StateBehaviour _sb)
        {
            SB = _sb;

            this.transform.SetParent(SB.transform, 0);
            this.gameObject.SetLayer(SB.gameObject.layer);

            // IsShow starts false, so this first call runs ChangeFabao and builds the initial
            // ring.
            SetShowFabao(true);
        }

        private void Update()
        {
            RotateFabao();

            AttackTarget();
        }

        /// <summary>
        /// 控制器摧毁时调用
        /// </summary>
        public void DestroyModel()
        {
            // Items whose async model load has not yet returned are not in the list; their loads
            // go back to the pool when they return.
            foreach (var _item in listCurrentFabao)
            {
                PoolFactory<ModelPoolFactory>.Instance.Push(_item.PoolModel);
            }

            listCurrentFabao.Clear();
        }

        /// <summary>
        /// 预览法宝
        /// </summary>
        public void SetShowFabao(bool _show)
        {
            // Only a real change of visibility does anything; showing also rebuilds the ring from
            // current data before the items are activated.
            if (IsShow != _show)
            {
                IsShow = _show;

                if (IsShow)
                {
                    ChangeFabao();
                }

                foreach (var _item in listCurrentFabao)
                {
                    _item.gameObject.SetActive(IsShow);
                }
            }
        }
        private bool IsShow = false;

        /// <summary>
        /// 更改法宝
        /// </summary>
        public void ChangeFabao()
        {
            // The holder's scale follows the owner's Zoom.
            this.transform.localScale = Vector3.one * SB.CCS.Zoom;

            var _newFabaoIDs = SB.CCS.GetFabaoIDAll();

            var _keptFabao = new List<FabaoObj>();
            var _newFabaos = new List<Info>();
            // Each owner ID claims at most one existing model, and a claimed model leaves
            // listCurrentFabao, so duplicate IDs are matched by count. Example: ring [A, B], owner
            // IDs [A, A, C]: one A is kept, A and C are queued for loading, and B goes back to the
            // pool.
            foreach (var _newFabaoID in _newFabaoIDs)
            {
                var _exists = false;
                for (int i = 0; i < listCurrentFabao.Count; i++)
                {
                    if (listCurrentFabao[i].Table.ID == _newFabaoID)
                    {
                        _keptFabao.Add(listCurrentFabao[i]);
                        listCurrentFabao.RemoveAt(i);
                        _exists = true;
                        break;
                    }
                }

                if (!_exists)
                {
                    var _fabao = Singleton<DTFabao>.Instance.debugGet(_newFabaoID);
                    _newFabaos.Add(_fabao);
                }
            }


            // Models not claimed above no longer belong to the owner and return to the model pool.
            for (int i = 0; i < listCurrentFabao.Count; i++)
            {
                PoolFactory<ModelPoolFactory>.Instance.Push(listCurrentFabao[i].PoolModel);
            }
            listCurrentFabao.Clear();
            listCurrentFabao = _keptFabao;
            // Re-ranks the kept models at once so they close the gaps left by removed ones before
            // any new load arrives.
            RankPostion();

            //创建新的法宝模型
            foreach (var _table in _newFabaos)
            {
                // Loads finish asynchronously, so the ring is re-ranked as each one arrives, and a
                // ChangeFabao run in the meantime does not cancel loads still pending. A load that
                // returns after DestroyModel, or once the ring holds as many of this item as the
                // owner does, goes back to the pool.
                PoolFactory<ModelPoolFactory>.Instance.PopAsync(_table.ModelID.ToString(), (_pm) =>
                {
                    // Comparing the ring's count of this ID with the owner's count also discards
                    // surplus loads when several ChangeFabao runs queued the same item.
                    if (SB == null || listCurrentFabao.FindAll(_f => _f.Table.ID == _table.ID).Count >= SB.CCS.GetFabaoIDAll().FindAll(_id => _id == _table.ID).Count)
                    {
                        PoolFactory<ModelPoolFactory>.Instance.Push(_pm);
                        return;
                    }
                    if (_pm.ModelGO != null)
                    {
                        // New models take the holder's current visibility and layer.
                        _pm.ModelGO.gameObject.SetActive(IsShow);
                        _pm.ModelGO.SetLayer(gameObject.layer, true);

                        FabaoObj _fabao;
                        // The table type picks the behaviour component, with unknown types getting
                        // the JianToSB one; GetOrAddComponent reuses a component already on a
                        // pooled model.
                        switch (_table.Type)
                        {
                            case FabaoTypes.JianToSB:
                                _fabao = _pm.ModelGO.GetOrAddComponent<FabaoObj_JianToSB>();
                                break;
                            case FabaoTypes.JianToDir:
                                _fabao = _pm.ModelGO.GetOrAddComponent<FabaoObj_JianToDir>();
                                break;
                            case FabaoTypes.JianQuan:
                                _fabao = _pm.ModelGO.GetOrAddComponent<FabaoObj_JianQuan>();
                                break;
                            case FabaoTypes.DaoPi:
                                _fabao = _pm.ModelGO.GetOrAddComponent<FabaoObj_DaoPi>();
                                break;
                            case FabaoTypes.Hulu:
                                _fabao = _pm.ModelGO.GetOrAddComponent<FabaoObj_HuluToSB>();
                                break;
                            case FabaoTypes.Zhong:
                                _fabao = _pm.ModelGO.GetOrAddComponent<FabaoObj_ZhongToSB>();
                                break;
                            default:
                                _fabao = _pm.ModelGO.GetOrAddComponent<FabaoObj_JianToSB>();
                                break;
                        }
                        // Each item receives this holder's transform along with its owner, pooled
                        // model and table row.
                        _fabao.Init(SB, _pm, _table, this.transform);
                        listCurrentFabao.Add(_fabao);
                        RankPostion();
                    }
                }, true);
            }
        }

        /// <summary>
        /// 法宝排列方式
        /// </summary>
        private void RankPostion()
        {
            if (listCurrentFabao.Count > 0)
            {
                // Radius is 1 for up to five items and grows by 0.1 per extra item; the angle step
                // is 360 divided by the count in whole degrees. Example: 8 items give radius 1.3
                // at 0, 45, 90 and so on up to 315 degrees.
                var _dis = 1 + Mathf.Max(0, 0.1f*(listCurrentFabao.Count - 5));
                var _fen = 360 / listCurrentFabao.Count;
                int _index = 0;
                foreach (var _item in listCurrentFabao)
                {
                    var _quaternion = Quaternion.Euler(0, _fen * _index++, 0);
                    // Each item sits at 0.6 of the owner's collider height and is tilted about X
                    // by its own table value.
                    _item.SetTrans(_quaternion * Vector3.forward * _dis + Vector3.up * SB.Coldr.GetHight(true) * 0.6f, Quaternion.Euler(_item.Table.OffsetRotateX, 0, 0));
                }
            }
        }

        private const float frameRotateSpeed = 90;
        /// <summary>
        /// 法宝旋转
        /// </summary>
        private void RotateFabao()
        {
            // 90 degrees per second about Y, scaled by frame time so the spin does not depend on
            // frame rate.
            this.transform.rotation *= Quaternion.Euler(0, frameRotateSpeed * Time.deltaTime, 0);
        }

        /// <summary>
        /// 法宝启动
        /// </summary>
        private void AttackTarget()
        {
            if (listCurrentFabao.Count == 0)
            {
                return;
            }

            // While the owner's skill action runs, every item is given null.
            if (IsSkill())
            {
                foreach (var _item in listCurrentFabao)
                {
                    _item.CheckAtk(null);
                }
            }
            else
            {
                float _distance;
                // Asks for the closest target for the owner's camp with -1 as the range; each item
                // gets that target only if its own AtkRange reaches the returned distance.
                var _target = CtrlPlayer.Instance.CPTarget.GetTargetClosest(SB.Position, SB.CCS.Camp, -1, out _distance);

                foreach (var _item in listCurrentFabao)
                {
                    if (_item.Table.AtkRange < _distance)
                    {
                        _item.CheckAtk(null);
                    }
                    else
                    {
                        _item.CheckAtk(_target);
                    }
                }
            }
        }

        /// <summary>
        /// 是否在放技能
        /// </summary>
        private bool IsSkill()
        {
            return SB.IsAction(typeof(XActionSkill));
        }
    }
}
