/*
 * Sword fabao that hides itself, sends a sword missile at the target and reappears when the attack
 * finishes.
 */
using WeltaVel;
using Utility;
using UnityEngine;

namespace GameMain
{
    public class FabaoObj_JianToSB : FabaoObj
    {
        protected override void OnInit()
        {
            base.OnInit();
            //冒烟 + 唰 => CD * 0.5
            AtkTimeMax = Table.AtkCD * 0.5f;
        }

        protected override void OnAtkStart(StateBehaviour _targetSB)
        {
            base.OnAtkStart(_targetSB);

            gameObject.SetActive(false);//隐藏自己
            // The missile starts at this object's position, with a rotation computed by
            // Math.Lookat_IgnoreHeight from the player position and this object's position.
            Singleton<FabaoMissile>.Instance.Fire_JianToSB(Table.MissileID, ATKDmg, PlayerSB, _targetSB, transform.position, Math.Lookat_IgnoreHeight(PlayerSB.Position, transform.position));//冲向目标发射
        }

        protected override void OnAtkFinish()
        {
            // The object is reactivated before the base finish logic runs.
            gameObject.SetActive(true);
            base.OnAtkFinish();
        }
    }
}
