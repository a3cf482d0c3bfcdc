/*
 * Monster entity that, after base creation, creates a separate PartAI object and binds it to
 * itself.
 */
namespace GameMain
{
    using WeltaVel;

    /// <summary>
    /// AI怪物
    /// </summary>
    public class StateAIMonster : StateEntity
    {
        public PartAI AI;

        protected override void OnCreat()
        {
            base.OnCreat();

            AI = new UnityEngine.GameObject("PartAI").AddComponent<PartAI>();
            AI.Init(this);
        }
    }
}
