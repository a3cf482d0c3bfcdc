/*
 * A fabao that fires a straight missile. On start it hides its model and launches its table
 * missile from its own position toward the target's position, aimed along the line from the owner
 * through the fabao. It shows the model again when the attack finishes after half the cooldown.
 */
using DG.Tweening;
using WeltaVel;
using Utility;
using UnityEngine;
using UnityEngine.Events;

namespace GameMain
{
    /// <summary>
    /// 攻击特定方向（直线攻击）
    /// </summary>
    public class FabaoObj_JianToDir : FabaoObj
    {
        protected override void OnInit()
        {
            base.OnInit();
            AtkTimeMax = Table.AtkCD*0.5f;
        }

        protected override void OnAtkStart(StateBehaviour _targetSB)
        {
            base.OnAtkStart(_targetSB);
            //开始执行时，关闭模型显示
            gameObject.SetActive(false);
            Quaternion dir = Math.Lookat(PlayerSB.Position, transform.position);
            Singleton<FabaoMissile>.Instance.Fire_JianToDir(Table.MissileID,ATKDmg, PlayerSB, _targetSB.Position, transform.position, dir);
        }

        protected override void OnAtkFinish()
        {
            //表现显示
            gameObject.SetActive(true);
            base.OnAtkFinish();
        }
    }
}
