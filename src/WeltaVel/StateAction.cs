/*
 * Runs one action at a time for its owner. Actions are looked up by name, built on first use by
 * NewState, which a subclass overrides, and then cached. DoAction starts an action at once when
 * nothing is running, the running action has finished or can be interrupted, or the name is "die"
 * or "kill"; otherwise the action is held as the single next action, and a later request
 * overwrites it. The running action is ticked every frame and reports back through
 * DoActionFinished, which starts the queued action or falls back to OnActionFinished, which stands
 * by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace WeltaVel
{
    /// <summary>
    /// 逻辑状态机
    /// </summary>
    public class StateAction : MonoBehaviour
    {
        /// <summary>
        /// 0：非玩家
        /// 1：玩家
        /// 2：玩家的分身
        /// </summary>
        private IsPlayerType isPlayer;

        /// <summary>
        /// 当前状态
        /// </summary>
        protected XActionBase currentState;


        /// <summary>
        /// 下一个动作
        /// </summary>
        public bool nextState_isNone = true;
        /// <summary>
        /// Pending action recorded by SetNextAction; it counts only while nextState_isNone is
        /// false, and its parameters reach ActionStart unchanged.
        /// </summary>
        public string nextState_actionName;
        public object[] nextState_actionParameters;

        /// <summary>
        /// 存储状态
        /// </summary>
        private Dictionary<string, XActionBase> StateList = new Dictionary<string, XActionBase>();

        public enum IsPlayerType
        {
            Other = 0,  //敌人
            Player,     //玩家
            Fake,       //替身
        }

        /// <summary>
        /// True for the player and for a Fake copy of the player.
        /// </summary>
        public bool IsPlayer()
        {
            return isPlayer != IsPlayerType.Other;
        }

        public bool IsStand()
        {
            return currentState != null && currentState is XActionStand;
        }

        public bool IsMove()
        {
            return currentState != null && currentState is XActionMove;
        }

        /// <summary>
        /// 是否正在执行这个动作
        /// </summary>
        /// <param name="_xaction"></param>
        /// <returns></returns>
        public bool IsAction(Type _xaction)
        {
            // Exact type match, so a subclass of _xaction does not count, unlike IsStand and
            // IsMove, which also accept subclasses.
            return currentState != null && currentState.GetType() == _xaction;
        }

        // Update is called once per frame
        protected virtual void Update()
        {
            if (currentState != null)
            {
                currentState.ActionUpdate();
            }
        }

        protected virtual void OnDestroy()
        {
            CleanNextAction();

            if (currentState != null)
            {
                currentState.ActionCancel();
            }
            currentState = null;

            StateList.Clear();
        }

        public void SetIsHero(IsPlayerType _type, bool change = true)
        {
            isPlayer = _type;
        }

        public void CleanNextAction()
        {
            nextState_isNone = true;
        }

        /// <summary>
        /// 取消到站立状态（除了死亡等）
        /// </summary>
        public void Cancel_ToStand()
        {
            // If the running action is already stand, it is cancelled here, and Do_Stand does not
            // start it again because IsStand still holds.
            nextState_isNone = true;
            if (currentState != null)
            {
                currentState.ActionCancel();
            }
            Do_Stand();
        }


        /// <summary>
        /// 执行：站立
        /// </summary>
        public void Do_Stand()
        {
            if (!IsStand())
            {
                DoAction("stand");
            }
        }

        /// <summary>
        /// 执行：死亡
        /// </summary>
        /// <param name="_playAnim"></param>
        public void Do_Die(bool _playAnim = true)
        {
            DoAction("die", _playAnim);
        }

        public void Do_MoveToPostion(Vector3 _postion, bool _moveDone = true, Action _frameCBK = null, Action<Action> _finishCBK = null)
        {
            DoAction("movetopostion", _postion, _moveDone, _frameCBK, _finishCBK);
        }

        #region 状态机

        /// <summary>
        /// 执行一个Action状态
        /// </summary>
        /// <param name="_actionName"></param>
        protected void DoAction(string _actionName, params object[] _actionParameters)
        {
            MyLog(Utility.Text.Format("状态机：{0}", _actionName));

            // An action is deferred only when all of these hold: the name is not "die" or "kill",
            // a state is running, and that state is neither finished nor interruptible
            // (IsZhongduan). Example: a "move" request during an unfinished, uninterruptible
            // attack goes to SetNextAction.
            if (!IsRunNow(_actionName) && currentState != null && !currentState.IsFinished() && !currentState.IsZhongduan())
            {
                MyLog("下次执行！");
                SetNextAction(_actionName, _actionParameters);
                return;
            }
            MyLog("直接执行！");

            //执行当前，取消上一个
            var _new = GetState(_actionName);
            if (_new != null)
            {
                // Requesting the running state again does not cancel it; ActionStart simply runs
                // again with the new parameters. If NewState gave null, nothing changes.
                if (currentState != null && currentState != _new)
                {
                    MyLog(Utility.Text.Format("取消状态机：{0}", currentState.Name()));
                    currentState.ActionCancel();
                }

                currentState = _new;
                currentState.ActionStart(_actionParameters);
            }
        }

        /// <summary>
        /// 外部传来的结束状态
        /// </summary>
        public void DoActionFinished(bool _donext)
        {
            MyLog("当前状态执行完成" + _donext.ToString());

            // false drops any queued action and runs the default; true tries the queued action
            // first.
            if (!_donext)
            {   //不执行下一个的话执行默认的
                CleanNextAction();
                OnActionFinished();
                return;
            }

            //执行下一个待机
            if (!DoNextAction())
            {
                MyLog("未执行下一个要执行的状态！");
                //没有就执行默认的
                OnActionFinished();
            }
        }

        /// <summary>
        /// 一个动作执行完成后的回调
        /// </summary>
        protected virtual void OnActionFinished()
        {
            Do_Stand();
        }

        private bool IsRunNow(string _actionName)
        {
            switch (_actionName)
            {
                case "die":
                    return true;
                case "kill":
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 记录下一个状态
        /// </summary>
        /// <param name="_actionName"></param>
        /// <param name="_actionParameters"></param>
        private void SetNextAction(string _actionName, params object[] _actionParameters)
        {
            // A stand request is dropped when nothing is queued, since OnActionFinished stands by
            // default anyway; if another action is queued, stand replaces it.
            if (_actionName.Equals("stand") && nextState_isNone)
            {
                return;
            }
            nextState_actionName = _actionName;
            nextState_actionParameters = _actionParameters;
            nextState_isNone = false;
        }

        /// <summary>
        /// 执行下一个状态
        /// </summary>
        /// <returns></returns>
        protected bool DoNextAction()
        {
            if (!nextState_isNone)
            {
                // The flag is cleared before DoAction, so the queue is empty while the action
                // starts, and a fresh deferral goes through the SetNextAction rules again.
                nextState_isNone = true;
                MyLog(Utility.Text.Format("下一个要执行{0}状态！", nextState_actionName));
                DoAction(nextState_actionName, nextState_actionParameters);
                return true;
            }
            return false;
        }

        private XActionBase GetState(string _stateName)
        {
            // NewState's result is cached even when it is null, so NewState runs at most once per
            // name.
            if (!StateList.TryGetValue(_stateName, out var _action))
            {
                _action = NewState(_stateName);
                StateList.Add(_stateName, _action);
            }
            return _action;
        }

        /// <summary>
        /// Returns null in this class, so DoAction starts nothing unless a subclass overrides this.
        /// </summary>
        protected virtual XActionBase NewState(string _stateName)
        {
            return null;
        }

        protected void MyLog(string _log)
        {
        }
        #endregion

    }
}
