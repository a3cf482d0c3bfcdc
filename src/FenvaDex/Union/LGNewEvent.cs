/*
 * Declares callback contracts for mail fetch and acknowledgment, redeem code inquiry and
 * confirmation, real-name verification, global anti-addiction triggers, IDFA authorization and
 * runtime permission requests. Most pair OnSuc with OnFail, and failures come either as a code and
 * message or as an LGSDKBaseResult.
 */
using UnityEngine;

namespace FenvaDex.Union
{
    public interface ILGMailFetchCallBack
    {
        /// <summary>
        /// Mails arrive as one JSON string rather than as parsed objects, as do the redeem code
        /// results below.
        /// </summary>
        void OnSuc(string mailsJson);
        void OnFail(int code, string msg);
    }

    public interface ILGMailAckCallBack
    {
        void OnSuc();
        void OnFail(int code, string msg);
    }

    public interface ILGRedeemCodeInquireCallback
    {
        void OnSuc(string jsonStr);
        void OnFail(int code, string msg);
    }

    public interface ILGRedeemCodeConfirmCallback
    {
        void OnSuc(string jsonStr);
        void OnFail(int code, string msg);
    }

    /*
     * 实名制相关
     */
    public interface ILGDeviceRealNameVerifiedInfoCallback
    {
        void OnSuc(bool isRealNameVerified, bool isAdult);
        void OnFail(LGSDKBaseResult result);
    }

    public interface ILGRealNameVerifiedCallback
    {
        void OnSuc(bool isAdult);
        void OnFail(LGSDKBaseResult result);
    }

    public interface ILGAntiAddictionGlobalCallback
    {
        void onTriggerAntiAddiction(LGAntiAddictionGlobalResult result);
    }

    /**
     * IDFA获取回调
     */
    public interface ILGIDFARequireCallback
    {
        void OnResult(bool hasAuthorized);
    }

    /*
    * 权限询问回调
    */
    public interface ILGRequestPermissionCallback
    {
        /// <summary>
        /// Granted and denied permission names come together in two separate arrays in a single
        /// call.
        /// </summary>
        void OnRequestPermissionResult(string[] grantPermissions, string[] denyPermissions);
    }

}
