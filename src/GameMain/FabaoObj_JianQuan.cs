/*
 * A ring of flying swords around the owner. AtkDone is false, so CheckAtk starts the attack as
 * soon as a target exists and finishes it only when the target is gone. While attacking, the model
 * hides and swords are taken from the pool one at a time into a ring under a node attached to the
 * owner. The ring turns every frame, and every AtkTimeMax seconds enemies near the ring radius
 * take damage. On finish the swords are returned one at a time, newest first, and the model is
 * shown again once none remain.
 */
using DG.Tweening;
using WeltaVel;
using Utility;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace GameMain
{
    /// <summary>
    /// 剑圈（周攻）
    /// </summary>
    public class FabaoObj_JianQuan : FabaoObj
    {
        /// <summary>
        /// 剑数
        /// </summary>
        readonly int FeijianCount = 15;
        /// <summary>
        /// 伤害判断误差
        /// </summary>
        readonly float FeijianHuan = 1.5f;
        /// <summary>
        /// 飞剑高
        /// </summary>
        Vector3 FeijianHight;
        /// <summary>
        /// 飞剑距
        /// </summary>
        float FeijianDistance;
        /// <summary>
        /// 每秒旋转角度
        /// </summary>
        readonly float frameRotateSpeed = 120;

        //飞剑表现模型
        List<PoolModel> FeijianList=new List<PoolModel>();
        Transform FeijianParent;

        /// <summary>
        /// A handle stays set while its phase runs. ShowJian, HideJian and the opposite hook stop
        /// it and clear it.
        /// </summary>
        Coroutine ShowCoroutine;
        Coroutine HideCoroutine;
        
        protected override void OnInit()
        {
            base.OnInit();
            AtkTimeMax = Table.AtkCD;
            AtkDone = false;
            // Swords float at 60% of the value GetHight(true) returns for the owner's collider.
            FeijianHight = Vector3.up * PlayerSB.Coldr.GetHight(true) * 0.6f;
            // Ring radius is 40% of AtkRange, so AtkRange 10 gives 4.
            FeijianDistance = Table.AtkRange * 0.4f;
            // Created on each Init and parented to the owner, so the spinning ring follows the
            // owner.
            FeijianParent = new GameObject("JianQuan").transform;
            FeijianParent.SetParent(PlayerSB.transform, 0);
        }

        protected override void OnAtkStart(StateBehaviour _targetSB)
        {
            base.OnAtkStart(_targetSB);

            // Stops any retraction in progress, so ShowJian continues from the swords still out
            // instead of the ring shrinking further.
            if (HideCoroutine != null)
            {
                CoroutineManager.Instance.StopCoroutine(HideCoroutine);
                HideCoroutine = null;
            }
            //开始执行时，关闭模型显示
            gameObject.SetActive(false);
            //定时逐把展开飞剑
            ShowCoroutine = CoroutineManager.Instance.WaitTimeRunAction(ShowJian, 0, AtkTimeMax/(FeijianCount * 1.5f));
        }

        /// <summary>
        /// Spins the ring at frameRotateSpeed degrees per second (120 gives a full turn in 3 s). It
        /// also pulses damage whenever AtkTimer reaches AtkTimeMax.
        /// </summary>
        protected override void OnAtkUpdate()
        {
            base.OnAtkUpdate();
            //每帧旋转
            FeijianParent.rotation *= Quaternion.Euler(0, frameRotateSpeed * Time.deltaTime,0);
            if (AtkTimer >= AtkTimeMax)
            {
                // Resetting here makes the damage repeat every AtkTimeMax seconds for as long as
                // CheckAtk keeps the attack alive.
                AtkTimer = 0;
                foreach (StateBehaviour sb in Singleton<EntityManager>.Instance.GetSBAll())
                {
                    if ((sb != null) && !sb.IsDie() && (sb.CCS.Camp != 0)&& (sb.CCS.Camp != PlayerSB.CCS.Camp))
                    {
                        float dis = Math.Distance_IgnoreHeight(PlayerSB.Position, sb.Position);
                        // Only a band around the ring is hit: with radius 4 and FeijianHuan 1.5,
                        // that is horizontal distances strictly between 2.5 and 5.5.
                        if (Mathf.Abs(dis - FeijianDistance) < FeijianHuan)
                        {
                            //伤害表现1
                            Singleton<EffectManager>.Instance.Play_InBody(104, PlayerSB, sb, 1f, null);

                            ATKDmg.Hit(sb, PlayerSB.Position);
                        }
                    }
                }
            }
        }

        protected override void OnAtkFinish()
        {
            // Stops spawning, so no sword is added after retraction has begun.
            if (ShowCoroutine != null)
            {
                CoroutineManager.Instance.StopCoroutine(ShowCoroutine);
                ShowCoroutine = null;
            }
            // Uses the same timing value as the show coroutine, AtkTimeMax / (FeijianCount * 1.5),
            // which is 0.2 for AtkCD 4.5.
            HideCoroutine = CoroutineManager.Instance.WaitTimeRunAction(HideJian, 0,AtkTimeMax/(FeijianCount*1.5f));
            base.OnAtkFinish();
        }

        /// <summary>
        /// 展开飞剑
        /// </summary>
        private void ShowJian()
        {
            // Each call adds one sword at the next slot; once all FeijianCount swords are out, the
            // coroutine stops itself.
            if (FeijianList.Count < FeijianCount)
            {
                // Integer division: 360 / 15 = 24, so sword i sits at 24 * i degrees.
                Quaternion _rotate = Quaternion.Euler(0, (360 /FeijianCount) * FeijianList.Count, 0);
                // A copy from the same pool as this fabao's own model.
                PoolModel p = PoolFactory<ModelPoolFactory>.Instance.Copy(PoolModel.PoolName, true);
                FeijianList.Add(p);
                // Placed FeijianDistance out along the slot angle, raised by FeijianHight, and
                // turned a further 60 degrees about Y.
                p.ModelGO.SetParent(FeijianParent, _rotate * (Vector3.forward * FeijianDistance) + FeijianHight, _rotate * Quaternion.Euler(0,60,0), Vector3.one);
            }
            else
            {
                CoroutineManager.Instance.StopCoroutine(ShowCoroutine);
                ShowCoroutine = null;
            }
        }

        /// <summary>
        /// 隐藏飞剑
        /// </summary>
        private void HideJian()
        {
            if (FeijianList.Count > 0)
            {
                // Taken from the end, so the last sword shown is the first one returned.
                PoolFactory<ModelPoolFactory>.Instance.Push(FeijianList[FeijianList.Count-1]);
                FeijianList.RemoveAt(FeijianList.Count - 1);
            }
            // Also reached when no sword was spawned yet, so the model is shown again either way.
            if (FeijianList.Count == 0)
            {
                //回收完成后，恢复模型显示
                gameObject.SetActive(true);
                CoroutineManager.Instance.StopCoroutine(HideCoroutine);
                HideCoroutine = null;
            }
        }
    }
}
