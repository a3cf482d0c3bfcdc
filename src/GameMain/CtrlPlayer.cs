/*
 * Keeps one player-controlled StateBehaviour and wires it to four helper components for camera,
 * targeting, movement and skills. OnInit creates the helpers as child objects.
 * SetPlayerMainObjindex records the wanted object index and listens for CREATE_PLAYER_FINISHED.
 * When that event reports the same index, binding is deferred through the coroutine manager to
 * BindPlayerMain. BindPlayerMain looks the entity up, releases any previous hero, marks the new
 * one and hands it to each helper, with the stored StateBehaviour and index as the state these
 * methods share.
 */
using UnityEngine;
using WeltaVel;

namespace GameMain
{
    /// <summary>
    /// 玩家类
    /// 玩家的所有控制和思考C
    /// </summary>
    public class CtrlPlayer : MonoSingleton<CtrlPlayer>
    {
        /// <summary>
        /// The currently bound hero: null until BindPlayerMain finds the entity for
        /// PlayerMainObjindex, and set back to null by UnBindHero.
        /// </summary>
        StateBehaviour SB;
        public CPlayerCamera CPCamera { get; private set; }
        public CPlayerTarget CPTarget { get;private set; }
        public CPlayerMove CPMove { get; private set; }
        public CPlayerSkill CPSkill { get;private set; }
        //主角索引
        long PlayerMainObjindex;



        /// <summary>
        /// Each helper is created only while its property is still null, so a repeated OnInit adds
        /// no duplicate children. The helpers must exist before any bind, because OnBindPlayer and
        /// OnUnBindPlayer call all four without null checks.
        /// </summary>
        public override void OnInit()
        {
            if (CPCamera == null)
            {
                CPCamera = new GameObject("Camera").AddComponent<CPlayerCamera>(); //添加功能脚本
                // Parenting under this object places the helper in its hierarchy, so destroying
                // the controller's GameObject destroys the helpers with it.
                CPCamera.transform.SetParent(transform);        //设置父节点
            }
            if (CPTarget == null)
            {
                CPTarget = new GameObject("Target").AddComponent<CPlayerTarget>();
                CPTarget.transform.SetParent(transform);
            }
            if (CPMove == null)
            {
                CPMove = new GameObject("Move").AddComponent<CPlayerMove>();
                CPMove.transform.SetParent(transform);
            }
            if (CPSkill == null)
            {
                CPSkill = new GameObject("Skill").AddComponent<CPlayerSkill>();
                CPSkill.transform.SetParent(transform);
            }
        }

        #region 玩家状态绑定逻辑

        /// <summary>
        /// 绑定玩家对象，进行跟踪
        /// </summary>
        private void OnBindPlayer()
        {
            // This guard makes binding a no-op when no hero is stored; BindPlayerMain assigns the
            // field before calling here.
            if (SB != null)
            {
                CPCamera.BindTargetLookat(SB.Body.GetCameraLookat());
                CPTarget.BindPlayer(SB);
                CPMove.BindPlayer(SB);
                CPSkill.BindPlayer(SB);
            }
        }
        /// <summary>
        /// 取消绑定玩家对象
        /// </summary>
        private void OnUnBindPlayer()
        {
            // This has to run before UnBindHero clears the field; otherwise the guard skips the
            // release and the helpers keep the old hero.
            if (SB != null)
            {
                CPCamera.DiscardTarget();
                CPTarget.DiscardPlayer();
                CPMove.DiscardPlayer();
                CPSkill.DiscardPlayer();
            }
        }


        #endregion
        #region 对外接口

        /// <summary>
        /// 访问主角
        /// </summary>
        public StateBehaviour GetPlayerMain()
        {
            return SB;
        }
        /// <summary>
        /// 判断是否是玩家操作的对象
        /// </summary>
        /// <param name="_objindex"></param>
        /// <returns></returns>
        public bool IsPlayerObjIndex(long _objindex)
        {
            // Until SetPlayerMainObjindex is called the stored index is the default 0, so asking
            // about index 0 returns true.
            return PlayerMainObjindex == _objindex;
        }
        /// <summary>
        /// 设置玩家操作的对象
        /// </summary>
        /// <param name="_objindex"></param>
        public void SetPlayerMainObjindex(long _objindex)
        {
            PlayerMainObjindex = _objindex;
            // The listener stays registered until BindPlayerMain removes it, and each call to this
            // method registers OnCreatePlayerMain again.
            Singleton<EventManager>.Instance.RegisterListener((int)EVENT_TYPE.CREATE_PLAYER_FINISHED, OnCreatePlayerMain);
        }

        private void OnCreatePlayerMain(params object[] dataArray)
        {
            // The first event argument must hold a boxed long, because the (long) unboxing cast
            // throws for an int or any other type. Events for other objects are ignored and leave
            // the listener in place.
            if (PlayerMainObjindex == (long)dataArray[0])
            {
                //等待下一帧时拿到下一帧，所以下一帧绑定
                MonoSingleton<CoroutineManager>.Instance.WaitFrameDoAction(BindPlayerMain);
            }
        }

        private void BindPlayerMain()
        {
            // The lookup happens on the deferred call. If no entity matches, the result is null
            // and the old hero is still released below.
            StateBehaviour SB_Temp = Singleton<EntityManager>.Instance.FindSB(PlayerMainObjindex);

            // The listener is removed on every attempt, found or not, so a later creation is only
            // picked up after another SetPlayerMainObjindex call.
            Singleton<EventManager>.Instance.RemoveListener((int)EVENT_TYPE.CREATE_PLAYER_FINISHED, OnCreatePlayerMain);
            // When the same object is already bound nothing changes, which keeps the name suffix
            // from being appended twice.
            if (SB != SB_Temp)
            {
                UnBindHero();
                if (SB_Temp != null)
                {
                    SB = SB_Temp;
                    SB.SetIsHero(StateAction.IsPlayerType.Player, true);
                    // UnBindHero strips exactly these three characters, e.g. "Hero" becomes
                    // "Hero(*)" here and "Hero" again there, so renaming the object while it is
                    // bound makes that strip cut the wrong characters.
                    SB.gameObject.name = SB.gameObject.name + "(*)";
                    SB.SetLayer(Constant.Layer.PlayerMainLayerId);
                    OnBindPlayer();
                    // The event is sent only after every helper holds the new hero, so its
                    // listeners can query the bound state.
                    Singleton<EventManager>.Instance.SendEvent((int)EVENT_TYPE.MAINPLAYER_ISINIT);
                }
            }
        }
        private void UnBindHero()
        {
            if (SB != null)
            {
                SB.SetIsHero(StateAction.IsPlayerType.Other, true);
                // This assumes the name still ends with the three-character suffix added in
                // BindPlayerMain.
                SB.gameObject.name = SB.gameObject.name.Substring(0, SB.gameObject.name.Length - 3);
                SB.SetLayer(Constant.Layer.PlayerLayerId);
                // The helpers are released before the field is cleared, because OnUnBindPlayer
                // checks the field for null.
                OnUnBindPlayer();
                SB = null;
            }
        }
        #endregion
    }
}
