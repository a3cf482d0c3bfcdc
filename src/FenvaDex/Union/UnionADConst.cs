/*
 * Defines ad layout enums and the contracts for a function dispatcher and a customer service
 * system. The customer service contract opens the service or queries the unread message count,
 * with answers returned through callback objects, while polling is started, stopped and timed
 * through separate calls.
 */
using UnityEngine;

namespace FenvaDex.Union
{
    public enum AdOrientation
    {
        Vertical = 0,
        Horizontal = 1
    }

    public enum AdSlotType
    {
        Banner = 0,
        InteractionAd = 1,
        Splash = 2,
        Feed = 3,
    }

    /// <summary>
    /// No explicit values are given, so None is 0, Error 1 and Debug 2.
    /// </summary>
    public enum BUAdSDKLogLevel
    {
        BUAdSDKLogLevelNone,
        BUAdSDKLogLevelError,
        BUAdSDKLogLevelDebug
    }

    /// <summary>
    /// 功能以及特殊样式支持调起回调，不同的样式由外部版位判断
    /// </summary>
    public interface IFunctionDispatcher
    {
        void FunctionDispatch(string itemNameId);
    }

    /// <summary>
    /// Numbering starts at 1, so default(ItemTypeEnum) is 0 and matches neither named member.
    /// </summary>
    public enum ItemTypeEnum
    {
        Text = 1,
        Input = 2
    }

    public interface ICustomerSystemService
    {
        /// <summary>
        /// 打开客服系统
        /// </summary>
        void OpenCustomerSystem(IOpenCustomerSystemCallback callback);

        /// <summary>
        /// 查询未读消息数量
        /// </summary>
        void FindUnReadMessageCount(IFindUnReadMessageCountCallback findUnReadMessageCountCallback);

        /// <summary>
        /// 开启轮询拉取未读消息数量
        /// </summary>
        void StartPollingUnreadMessageCount(IFindUnReadMessageCountCallback findUnReadMessageCountCallback);

        /// <summary>
        /// 结束轮询
        /// </summary>
        void StopPolling();

        /// <summary>
        /// 设置轮询未读消息时间间隔(单位秒)
        /// </summary>
        /// <param name="intervalSecond"></param>
        void SetPollingUnreadMessageIntervalSecond(long intervalSecond);
    }

    public interface IOpenCustomerSystemCallback
    {
        void OnSuc();

        void OnFail(int code, string msg);
    }

    public interface IFindUnReadMessageCountCallback
    {
        /// <summary>
        /// The same callback type is accepted by both the one-off count query and the polling start
        /// method, so its handler serves either source.
        /// </summary>
        void OnUnreadMessageResult(int unReadMessageCount);

        void OnFail(int code, string msg);
    }
}
