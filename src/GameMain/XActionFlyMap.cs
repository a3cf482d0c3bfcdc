/*
 * Flies the owner to a map point and then calls a callback. Start reads the target point, a
 * heading and the callback, lets the map adjust the point, moves the owner to the default layer
 * and loads the sword model under the body. Update moves toward the point each frame; on arrival
 * it restores body height and the main player layer, destroys the sword and calls the callback.
 */
namespace GameMain
{
    using WeltaVel;
    using System;
    using UnityEngine;

    /// <summary>
    /// 飞到新的地图 (CD Action)
    /// </summary>
    public class XActionFlyMap : XActionBase
    {
        public XActionFlyMap(StateBehaviour _player) : base(_player)
        {

        }

        public override string Name()
        {
            return "flymap";
        }

        public override bool IsZhongduan()
        {
            // The action can be interrupted only after it has landed.
            return IsDone;
        }

        protected override void OnActionAwake()
        {
            base.OnActionAwake();

            SB.Anim.Play(1, 1, 1f);
        }


        private Vector3 toPostion;
        private float toDir;
        private Action FinishCBK;
        protected override void OnActionStart(params object[] pars)
        {
            base.OnActionStart(pars);

            // pars must hold a Vector3, a float and an Action in that order, or the casts throw.
            toPostion = (Vector3)pars[0];
            toDir = (float)pars[1];
            FinishCBK = (Action)pars[2];
            IsDone = false;

            Singleton<EntityManager>.Instance.TryGetMapPostion(ref toPostion,true);

            //无法被触发
            SB.SetLayer(Constant.Layer.DefaultLayerId);

            // If the flight lands before this load returns, no sword object is created.
            MonoSingleton<LoadManager>.Instance.LoadAsync<GameObject>("Model/101", (_go) =>
            {
                if (IsDone) return;
                Feijian = GameObject.Instantiate(_go);
                Feijian.SetParent(SB.Body.transform, 0);
                SB.Body.transform.localPosition = Vector3.up * 0.5f;
            });
        }
        private bool IsDone;
        private GameObject Feijian;
        protected override void OnActionUpdate()
        {
            base.OnActionUpdate();

            // A true result ends the flight; otherwise the owner keeps turning to face the point.
            if (SB.FrameMoveToPostion(toPostion, 8))
            {
                IsDone = true;

                SB.Body.transform.localPosition = Vector3.zero;

                //开始被触发
                SB.SetLayer(Constant.Layer.PlayerMainLayerId);

                GameObject.Destroy(Feijian);

                // FinishCBK is invoked without a null check, so callers pass a callback.
                FinishCBK();
            }
            else
            {
                SB.FrameFaceToPostion(toPostion);
            }
        }
    }
}
