/*
 * A slash fabao. On start it hides its model and fixes a horizontal direction from the owner
 * toward the target. A two-stage timeline then plays a first effect on the next update. After 0.19
 * s it damages every living enemy within 2.5 units of a point 2.5 units ahead of the owner and
 * plays a second effect there. The model is shown again when CheckAtk finishes the attack after
 * AtkTimeMax.
 */
using DG.Tweening;
using WeltaVel;
using Utility;
using UnityEngine;
using UnityEngine.Events;

namespace GameMain
{
    /// <summary>
    /// 剑鞘（斩击）
    /// </summary>
    public class FabaoObj_DaoPi : FabaoObj
    {
        //目标方向
        Quaternion TargetDir;
        
        //攻击状态
        int AtkState = 0;

        protected override void OnInit()
        {
            base.OnInit();
            // Half the cooldown, so AtkCD 1 gives 0.5 s. This must exceed 0.19 s, or the attack
            // finishes before the strike stage runs.
            AtkTimeMax = Table.AtkCD * 0.5f;
        }

        protected override void OnAtkStart(StateBehaviour _targetSB)
        {
            base.OnAtkStart(_targetSB);

            //隐藏表现
            gameObject.SetActive(false);
            //初始化
            AtkState = 0;
            // Captured once, so the strike goes where the target stood at the start even if it
            // moves.
            TargetDir = Math.Lookat_IgnoreHeight(PlayerSB.Position, _targetSB.Position);
        }

        protected override void OnAtkUpdate()
        {
            base.OnAtkUpdate();
            switch (AtkState)
            {
                case 0:
                    // AtkTimer was zeroed at start and CheckAtk adds deltaTime before calling
                    // here, so this stage fires on the first update.
                    if (AtkTimer > 0)
                    {
                        //法宝特效1
                        Singleton<EffectManager>.Instance.Play_InWorld(110101001, PlayerSB, 1, PlayerSB.Position, TargetDir, null);
                        AtkState = 1;
                    }
                    break;
                case 1:
                    if (AtkTimer > 0.19f)
                    {
                        // Centre of the hit circle, 2.5 units along TargetDir; with radius 2.5 the
                        // circle reaches from the owner out to 5 units ahead.
                        Vector3 skillpos=PlayerSB.Position + TargetDir * Vector3.forward*2.5f;
                        foreach (StateBehaviour sb in Singleton<EntityManager>.Instance.GetSBAll())
                        {
                            // Entities in camp 0 or in the owner's camp are never hit.
                            if ((sb != null) && !sb.IsDie() && (sb.CCS.Camp != 0) && (sb.CCS.Camp != PlayerSB.CCS.Camp))
                            {
                                float dis = Math.Distance_IgnoreHeight(skillpos, sb.Position);
                                if (dis <= 2.5f)
                                {
                                    //伤害表现1
                                    Singleton<EffectManager>.Instance.Play_InBody(104, PlayerSB, sb, 1f, null);
                                    ATKDmg.Hit(sb, PlayerSB.Position);
                                }
                            }
                        }
                        //法宝特效2
                        Singleton<EffectManager>.Instance.Play_InWorld(110101002, PlayerSB, 1f, skillpos, TargetDir, null);
                        // State 2 has no case, so nothing more happens until the attack finishes.
                        AtkState = 2;
                    }
                    break;
            }
        }
        protected override void OnAtkFinish()
        {
            //表现显示
            gameObject.SetActive(true);
            base.OnAtkFinish();
        }
    }
}
