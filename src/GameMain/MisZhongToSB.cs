/*
 * Bell missile that stays at zero scale for half a second, then appears at the target's position
 * and rotation at full scale and finishes.
 */
using WeltaVel;
using Utility;
using UnityEngine;

namespace GameMain
{
    public class MisZhongToSB : MissileToSB
    {
        private float flyTime;

        protected override void SetTargetTrans()
        {
            // The aim point is parented to the target's bottom body part.
            targetTrans.SetParent(TargetSB.Body.GetBodyPartTrans(PartBody.Parts.EBottom), 0);
        }

        protected override void OnLaunch()
        {
            base.OnLaunch();

            flyTime = 0.5f;

            // At zero scale the missile cannot be seen until it lands.
            transform.localScale = Vector3.zero;
        }

        protected override void OnMove()
        {
            // lifeTimer has to reach 0.5 seconds, and until then nothing moves.
            if (lifeTimer >= flyTime)
            {
                //击中锁住目标
                transform.position = TargetSB.Position;
                transform.rotation = TargetSB.Rotation;
                transform.localScale = Vector3.one * Scale;
                Finish();
            }
        }
    }
}
