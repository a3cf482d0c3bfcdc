/*
 * Death action. The first start after a clean marks the entity dead and raises OnSBDead with its
 * ObjIndex; every start then plays the die animation.
 */
namespace WeltaVel
{
    public class XActionDie : XActionBase
    {
        public XActionDie(StateBehaviour _player)
            : base(_player)
        {

        }

        public override string Name()
        {
            return "die";
        }

        /// <summary>
        /// Returns true only while the entity is not yet marked dead.
        /// </summary>
        public override bool IsZhongduan()
        {
            return !SB.CCS.IsDead;
        }

        protected override void OnActionAwake()
        {
            base.OnActionAwake();
            SB.CCS.IsDead = true;
            Singleton<EventManager>.Instance.SendEvent((int)GameMain.Enum_EvtModel.OnSBDead, SB.CCS.ObjIndex);
        }

        protected override void OnActionStart(params object[] pars)
        {
            base.OnActionStart(pars);
            // pars[0] must be a bool. The third Play argument is 1 when it is true and 100
            // otherwise.
            bool animate = (bool)pars[0];
            if (animate)
            {
                SB.Anim.Play((int)Animate.Die, 0, 1f);
            }
            else
            {
                SB.Anim.Play((int)Animate.Die, 0, 100f);
            }
        }
    }

}
