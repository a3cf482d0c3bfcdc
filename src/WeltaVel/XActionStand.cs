/*
 * Idle action that only plays the stand animation.
 */
namespace WeltaVel
{
    public class XActionStand : XActionBase
    {
        public XActionStand(StateBehaviour _player)
            : base(_player)
        {

        }

        public override string Name()
        {
            return "stand";
        }

        protected override void OnActionAwake()
        {
            // Base is not called, so isAwake stays true and the animation replays on every start.
            SB.Anim.Play((int)Animate.Stand, 0, 1f);
        }
    }

}
