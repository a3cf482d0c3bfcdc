/*
 * Gourd missile that flies to a point beside the target's chest, using a randomized side and
 * height. After a turning phase it homes in on that point, then attaches to it facing the chest
 * and finishes. Hit effects are parented to the missile.
 */
using WeltaVel;
using Utility;
using UnityEngine;

namespace GameMain
{
    public class MisHuluToSB : MissileToSB
    {
        private Transform lookAtTrans;

        protected override void SetTargetTrans()
        {
            Transform tf_tar = TargetSB.transform;
            
            //180范围偏左偏右几度
            Vector3 angley = Math.Lookat_IgnoreHeight(tf_tar.position, transform.position) * Quaternion.Euler(0, Random.Range(-10, 10), 0) * Vector3.forward;
            //胸外偏1.8
            Vector3 destangle = angley * (TargetSB.Coldr.GetRadius(true) + 1.8f);
            //高度偏1.6
            destangle += Vector3.up * (TargetSB.Coldr.GetHight(true) + 1.6f);
            //身体上偏移
            targetTrans.SetParent(tf_tar);
            targetTrans.transform.localPosition = destangle;
            //胸口偏移,朝向偏移
            if (lookAtTrans == null)
            {
                // The chest helper is created once and reused on later launches.
                lookAtTrans = new GameObject("lookAtTrans").transform;
                lookAtTrans.SetParent(targetTrans);
            }
            lookAtTrans.transform.position = TargetSB.Body.GetBodyPartTrans(PartBody.Parts.Xiong).position;
        }

        protected override void OnMove()
        {
            //距离靠近
            float mt = MoveSpeed * Time.deltaTime;
            float d = Math.Distance_IgnoreHeight(transform.position, targetTrans.position);
            // Only horizontal distance is compared with this frame's step, so arrival ignores any
            // height difference.
            if (d < mt)
            {
                //击中锁住目标
                hitPostion = transform.position;
                //记录父节点
                oldParent = transform.parent;

                //设置父节点 防止ai数据异常
                transform.SetParent(targetTrans);
                // The missile snaps onto the aim point and faces the chest before Finish.
                transform.transform.localPosition = Vector3.zero;
                transform.LookAt(lookAtTrans);

                Finish();
            }
            else
            {
                if (isSlerp)
                {
                    slerpQua = Math.Lookat(transform.position, targetTrans.transform.position);
                    // Slerp clamps its factor to the range 0 to 1, so a large step turns the
                    // missile fully in one frame.
                    transform.rotation = Quaternion.Slerp(transform.rotation, slerpQua, mt);
                    if (Scale != 1f)
                        transform.localScale = Vector3.Slerp(transform.localScale, Vector3.one * Scale, mt);

                    // The turning phase ends in one of three cases: the slerp time is used up, the
                    // target is closer than the distance left in that time, or the angle is within
                    // mt. Example: MoveSpeed 10, SlerpTime 0.5 and lifeTimer 0.2 give 3, so a
                    // distance of 2.5 ends it.
                    if (lifeTimer >= SlerpTime || d < MoveSpeed * (SlerpTime - lifeTimer) || (Quaternion.Angle(transform.rotation, slerpQua) <= mt))//到时间 或者 可视距离 会朝向太靠后了
                    {
                        isSlerp = false;
                        if (Scale != 1f)
                            transform.localScale = Vector3.one * Scale;
                    }
                }
                else
                {
                    //持续锁住目标
                    transform.LookAt(targetTrans);
                }

                //飞
                transform.Translate(Vector3.forward * mt);
            }
        }

        protected override void OnPlayHitEffect(PoolModel _pm)
        {
            base.OnPlayHitEffect(_pm);

            _pm.ModelGO.SetParent(transform);
        }
    }
}
