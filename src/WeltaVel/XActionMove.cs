/*
 * Movement actions. XActionMove starts the run animation on its awake step and keeps gravity
 * enabled on the StateBehaviour while the action runs. XActionMoveToPostion adds a target
 * position, steps toward it on each update, and can defer completion to a callback supplied by the
 * caller.
 */
using UnityEngine;
using System;


namespace WeltaVel
{

    public class XActionMove : XActionBase
    {
        public XActionMove(StateBehaviour _player)
            : base(_player)
        {

        }

        public override string Name()
        {
            return "move";
        }

        protected override void OnActionAwake()
        {
            base.OnActionAwake();

            SB.Anim.Play((int)Animate.Run, 0, GetAnimRunSpeed(PlayerMoveSpeed()));
        }

        protected override void OnActionStart(params object[] pars)
        {
            base.OnActionStart(pars);

            // Gravity stays on until OnActionClean, which runs on both cancel and finish.
            SB.SetUseGravity(true);
        }

        protected override void OnActionClean()
        {
            base.OnActionClean();

            SB.SetUseGravity(false);
        }

        /// <summary>
        /// 移动速度
        /// </summary>
        /// <returns></returns>
        protected virtual float PlayerMoveSpeed()
        {
            return SB.GetMoveSpeed();
        }

        /// <summary>
        /// 动画速度和其差值
        /// </summary>
        /// <param name="_movespeed"></param>
        /// <returns></returns>
        protected float GetAnimRunSpeed(float _movespeed)
        {
            // Returns CCS.MoveSPUp whatever _movespeed is passed.
            return SB.CCS.MoveSPUp;
        }
    }

    public class XActionMoveToPostion : XActionMove
    {
        private Vector3 toPostion;
        private bool realDone;
        private Action frameCBK;
        private Action<Action> finishCBK;

        private bool isDone;

        public XActionMoveToPostion(StateBehaviour _player)
            : base(_player)
        {

        }

        public override string Name()
        {
            return "movetopostion";
        }


        protected override void OnActionStart(params object[] pars)
        {
            base.OnActionStart(pars);

            // Expected pars: [0] a Vector3 target, [1] bool realDone, [2] a per-frame Action or
            // null, [3] an Action<Action> or null. Wrong types throw on the casts.
            toPostion = (Vector3)pars[0];
            realDone = (bool)pars[1];
            frameCBK = (Action)pars[2];
            finishCBK = (Action<Action>)pars[3];

            isDone = false;
        }

        protected override void OnActionUpdate()
        {
            base.OnActionUpdate();

            if (isDone)
            {
                return;
            }

            if (frameCBK != null)
            {
                frameCBK();
            }

            // FrameMoveToPostion returns true on arrival; until then, the entity is turned toward
            // the target each frame.
            if (SB.FrameMoveToPostion(toPostion, PlayerMoveSpeed()))
            {
                isDone = true;
                if (finishCBK != null)
                {
                    // The finish callback receives Done and decides when to call it, for example
                    // after its own work completes. Without a callback, Done runs immediately.
                    finishCBK(Done);
                }
                else
                {
                    Done();
                }
            }
            else
            {
                SB.SetFacetoPostion(toPostion);
            }
        }

        protected override void OnActionCancel()
        {
            base.OnActionCancel();
            // Stops later updates from moving the entity or invoking callbacks.
            isDone = true;
        }


        void Done()
        {
            // With realDone false, the action stops moving but never finishes by itself; it stays
            // unfinished until it is cancelled or finished elsewhere.
            if (realDone)
            {
                ActionFinish();
            }
        }
    }

}
