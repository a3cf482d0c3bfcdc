/*
 * Base for actions run by a StateBehaviour. ActionStart runs OnActionAwake once per run and then
 * clears isFinish. ActionCancel and ActionFinish both end with OnActionClean, which rearms the
 * awake step and marks the action finished. Only ActionFinish reports completion, via
 * SB.DoActionFinished(true).
 */
namespace WeltaVel
{
    public abstract class XActionBase
    {
        protected StateBehaviour SB;
        protected bool isFinish = true;
        public abstract string Name();

        private bool isAwake = true;

        public XActionBase(StateBehaviour _sb)
        {
            SB = _sb;
        }

        public virtual bool IsZhongduan()
        {
            return true;
        }

        public bool IsFinished()
        {
            return isFinish;
        }

        public void ActionStart(params object[] pars)
        {
            OnActionStart(pars);
        }

        public void ActionUpdate()
        {
            OnActionUpdate();
        }

        public void ActionCancel()
        {
            OnActionCancel();
            OnActionClean();
        }

        public void ActionFinish()
        {
            OnActionClean();
            SB.DoActionFinished(true);
        }

        protected virtual void OnActionAwake()
        {
            // Overrides must call base; otherwise isAwake stays true and the awake step repeats on
            // every start.
            isAwake = false;
        }

        protected virtual void OnActionStart(params object[] pars)
        {
            if (isAwake)
            {
                OnActionAwake();
            }
            isFinish = false;
        }

        protected virtual void OnActionUpdate()
        {
        }

        protected virtual void OnActionCancel()
        {
        }

        protected virtual void OnActionClean()
        {
            isAwake = true;
            isFinish = true;
        }
    }

}
