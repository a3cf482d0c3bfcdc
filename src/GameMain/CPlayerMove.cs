/*
 * Turns joystick events into movement of the bound player. BindPlayer stores the behaviour as
 * StateXian, captures the camera yaw and subscribes to the joystick's down, up and drag callbacks.
 * DiscardPlayer clears the behaviour and unsubscribes in the same step, so the handlers do not run
 * against a null SB. While bound, lifting the stick makes the player stand, and dragging moves it
 * relative to the camera.
 */
using UnityEngine;
using WeltaVel;

namespace GameMain
{
    public class CPlayerMove : MonoBehaviour 
    {    
        public StateXian SB = null;
        private Quaternion CamDir;

        /// <summary>
        /// 绑定玩家行为类(此控制类必须获取行为类)
        /// </summary>
        /// <param name="_sb">玩家行为</param>
        public void BindPlayer(StateBehaviour _sb)
        {
            // Direct cast: a behaviour that is not a StateXian throws here.
            SB = (StateXian)_sb;
            // Only the camera's yaw is kept, and it is read once at bind time; later changes to
            // Rotate are not picked up.
            CamDir = Quaternion.Euler(0, MonoSingleton<CtrlPlayer>.Instance.CPCamera.Rotate.y, 0);
            RegisterRocker();
        }

        /// <summary>
        /// 解除玩家行为类
        /// </summary>
        public void DiscardPlayer()
        {
            SB = null;
            RemoveRocker();
        }

        /// <summary>
        /// 注册摇杆消息
        /// </summary>
        private void RegisterRocker()
        {
            MonoSingleton<UUIRocker>.Instance.RegisterDown(RockerDown);
            MonoSingleton<UUIRocker>.Instance.RegisterUp(RockerUp);
            MonoSingleton<UUIRocker>.Instance.RegisterDrag(RockerDrag);        
        }

        /// <summary>
        /// 移除摇杆消息
        /// </summary>
        private void RemoveRocker()
        {
            MonoSingleton<UUIRocker>.Instance.RemoveDown(RockerDown);
            MonoSingleton<UUIRocker>.Instance.RemoveUp(RockerUp);
            MonoSingleton<UUIRocker>.Instance.RemoveDrag(RockerDrag);
        }

        /// <summary>
        /// 摇杆触碰摇杆底盘
        /// </summary>
        void RockerDown()
        {
        }

        /// <summary>
        /// 摇杆离开摇杆底盘
        /// </summary>
        void RockerUp()
        {
            //如果玩家在奔跑，制停
            SB.Do_Stand();
        }

        /// <summary>
        /// 摇杆拖拽
        /// </summary>
        /// <param name="_dir">方向</param>
        /// <param name="_speed">速度</param>
        void RockerDrag(Quaternion _dir, float _speed)
        {
            if (_speed > 0)
            {
                // Composes the stick rotation with the camera yaw. For example, Euler(0,0,0)
                // combined with Rotate.y = -30 gives yaw -30, so stick directions line up with the
                // camera view.
                SB.Do_MoveToDirection(_dir * CamDir);            
            }
        }
    }
}
