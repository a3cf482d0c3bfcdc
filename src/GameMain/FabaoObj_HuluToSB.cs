/*
 * A fabao that, on each attack, hides its model and fires its table missile at the target from its
 * own pose, using the shared ATKDmg. Because AtkTimeMax equals AtkCD, the model reappears when the
 * cooldown ends, just before the next attack can start.
 */
using WeltaVel;
using Utility;
using UnityEngine;
using UnityEngine.Events;

namespace GameMain
{
    /// <summary>
    /// 葫芦对单体
    /// </summary>
    public class FabaoObj_HuluToSB : FabaoObj
    {
        protected override void OnInit()
        {
            base.OnInit();
            AtkTimeMax = Table.AtkCD;
        }

        protected override void OnAtkStart(StateBehaviour _targetSB)
        {
            base.OnAtkStart(_targetSB);
            gameObject.SetActive(false);
            Singleton<FabaoMissile>.Instance.Fire_HuluToSB(Table.MissileID,ATKDmg, PlayerSB, _targetSB, transform.position, transform.rotation);
        }

        protected override void OnAtkFinish()
        {
            //表现显示
            gameObject.SetActive(true);
            base.OnAtkFinish();
        }
    }
}
