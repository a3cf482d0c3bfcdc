/*
 * Pickup box that floats and spins in place until the main player touches it, then grants its
 * reward and removes itself. OnCreat loads the box row by ObjID, sets the body model from it
 * before base creation and hooks the collider trigger. The reward is written into the player's
 * data and applied with ChangeCCS, after which attached effects go back to the effect manager and
 * the entity is deleted.
 */
namespace GameMain
{
    using WeltaVel;
    using static DTBox;
    using static DTFabao;
    using LitJson;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 盒子
    /// </summary>
    public class StateBox : StateBehaviour
    {
        private DTBox.Info Table;

        public override float GetShadowScale()
        {
            return 0.4f;
        }

        protected override void OnCreat()
        {
            Table = Singleton<DTBox>.Instance.debugGet(CCS.ObjID);

            CCS.SetModelID(EntityData.CCS.ModelType.Body, Table.ModelID);
            base.OnCreat();

            Coldr.SetTrigger(ColdrOnTriggerEnter);
        }

        protected override void Update()
        {
            base.Update();

            Show();
        }

        public void ColdrOnTriggerEnter(Collider other)
        {
            // Only the main player layer opens the box; during XActionFlyMap the player sits on
            // the default layer and cannot.
            if (other.gameObject.layer == Constant.Layer.PlayerMainLayerId)
            {
                UseBox(other.gameObject.GetComponent<StateXian>());
            }
        }

        private void UseBox(StateXian _player)
        {
            //播放特效
            Singleton<EffectManager>.Instance.Play_InWorld(Table.UseEffect, this, 1, Position, Rotation, null);

            var _playerCCS = _player.CCS;
            switch (Table.BoxType)
            {
                case BoxTypes.Fabao:
                    {
                        // Fabao boxes read the item ID from the "FabaoID" key of the row's
                        // Parameters JSON.
                        var _json = JsonMapper.ToObject(Table.Parameters);
                        _playerCCS.AddFabaoID((int)_json["FabaoID"]);
                        break;
                    }
                case BoxTypes.Yao:
                    {
                        // Raises max HP by 20% and refills HP to it: HPMax 100 becomes 120 with
                        // HPNow 120.
                        _playerCCS.HPNow = _playerCCS.HPMax = _playerCCS.HPMax * 1.2f;
                        break;
                    }
            }
            // Box types other than these two change nothing but still consume the box.
            _player.ChangeCCS(_playerCCS);
            DeleteEffect();
            Singleton<EntityManager>.Instance.DeleteEntity(CCS.ObjIndex);
        }

        /// <summary>
        /// 生成挂在角色身上的特效
        /// </summary>
        public void SetEffect(int _effectID)
        {
            // The effect loads asynchronously; the callback stores the handle so DeleteEffect can
            // return it, and attaches it 0.5 above the box.
            Singleton<EffectManager>.Instance.Play_InWorld(_effectID, this, 1, Position, Quaternion.identity, (_pm) =>
             {
                 EffectPMList.Add(_pm);
                 _pm.ModelGO.SetParent(transform, new Vector3(0, 0.5f, 0), Quaternion.identity, Vector3.one);
             });
        }
        private List<PoolModel> EffectPMList = new List<PoolModel>();

        private void DeleteEffect()
        {
            for (int i = 0; i < EffectPMList.Count; i++)
            {
                Singleton<EffectManager>.Instance.PushEffect(EffectPMList[i]);
            }
            EffectPMList.Clear();
        }

        #region 盒子展示

        private bool isUp = true;
        private float timeUpDown;
        private const float speed = 0.5f;
        private void Show()
        {
            if (isUp)
            {
                // The offset moves at 0.5 per second and turns around just past plus or minus 0.2,
                // so one sweep takes about 0.8 seconds.
                timeUpDown += Time.deltaTime * speed;
                if (timeUpDown > 0.2f)
                {
                    isUp = false;
                }
            }
            else
            {
                timeUpDown -= Time.deltaTime * speed;
                if(timeUpDown < -0.2f)
                {
                    isUp = true;
                }
            }

            // Turns one degree per frame, so spin speed follows the frame rate; the bob offset
            // sits on top of the collider height.
            Body.transform.localRotation *= Quaternion.Euler(0, 1, 0);
            Body.transform.localPosition = new Vector3(0, timeUpDown + Coldr.GetHight(true), 0);
        }
        #endregion
    }
}
