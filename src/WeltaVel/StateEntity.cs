/*
 * Entity state behaviour that moves through a CharacterController, which OnCreat sizes and
 * configures. When gravity is enabled, it is added to the motion vector before each move.
 */
using UnityEngine;


namespace WeltaVel
{

    /// <summary>
    /// 代表一个实体 or 具有状态切换的对象
    /// 人物(包括怪物玩家)->实体
    /// </summary>
    public class StateEntity : StateBehaviour
    {
        private CharacterController CharCtrl;
        private const float gravity = -10f;

        /// <summary>
        /// 初始化数据
        /// </summary>
        protected override void OnCreat()
        {
            base.OnCreat();
            CharCtrl = gameObject.GetOrAddComponent<CharacterController>();
            CharCtrl.radius = 0.1f;
            CharCtrl.height = 2;
            CharCtrl.center = new Vector3(0, 1, 0);
            CharCtrl.slopeLimit = 90f;
            CharCtrl.stepOffset = 0.25f;
            CharCtrl.skinWidth = 0.01f;
        }

        /// <summary>
        /// 执行移动和自动动作
        /// </summary>
        protected override void ApplyMove()
        {
            if (CharCtrl != null)
            {
                if (useGravity)
                {
                    // Gravity accumulates into vecMotion scaled by frame time; at about 60 fps
                    // each frame adds roughly -0.17 along transform.up. CharacterController.Move
                    // treats the resulting vector as this frame's displacement.
                    vecMotion += transform.up * gravity * Time.smoothDeltaTime;
                }

                if (vecMotion != Vector3.zero)
                {
                    CharCtrl.Move(vecMotion);
                }
            }
        }

    }

}
