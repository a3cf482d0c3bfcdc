/*
 * Bell fabao that hides itself, fires a bell missile at the target from its own pose and reappears
 * when the attack finishes.
 */
using WeltaVel;
using UnityEngine;

namespace GameMain
{
    public class FabaoObj_ZhongToSB : FabaoObj
    {
        protected override void OnInit()
        {
            base.OnInit();

            // Example: an AtkCD of 2 gives an AtkTimeMax of 1.6.
            AtkTimeMax = Table.AtkCD * 0.8f;
        }

        protected override void OnAtkStart(StateBehaviour _targetSB)
        {
            base.OnAtkStart(_targetSB);


            gameObject.SetActive(false);//隐藏自己
            // Unlike the sword, the missile keeps this object's own rotation.
            Singleton<FabaoMissile>.Instance.Fire_ZhongToSB(Table.MissileID, ATKDmg, PlayerSB, _targetSB, transform.position, transform.rotation);//冲向目标发射
        }

        protected override void OnAtkFinish()
        {
            gameObject.SetActive(true);
            base.OnAtkFinish();
        }
    }
}
