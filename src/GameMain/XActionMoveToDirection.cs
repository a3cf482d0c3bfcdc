/*
 * Moves the owner along a fixed rotation: Start stores the rotation from pars[0], and each update
 * moves at the player move speed and snaps facing to that rotation.
 */
namespace GameMain
{
    using WeltaVel;
    using UnityEngine;

    /// <summary>
    /// T台换肤
    /// </summary>
    public class XActionMoveToDirection : XActionMove
    {
        public XActionMoveToDirection(StateBehaviour _player) : base(_player)
        {
        }

        public override string Name()
        {
            return "movetodirection";
        }

        private Quaternion toDir;
        protected override void OnActionStart(params object[] pars)
        {
            base.OnActionStart(pars);

            toDir = (Quaternion)pars[0];
        }

        protected override void OnActionUpdate()
        {
            base.OnActionUpdate();

            SB.FrameMoveToDirection(toDir, PlayerMoveSpeed());
            SB.SetRotateToQuaternion(toDir);
        }
    }
}
