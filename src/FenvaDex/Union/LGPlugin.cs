/*
 * Declares the contracts for SDK initialization results, for supplying app SSIDs and extra
 * parameters as string dictionaries, and for answering privacy policy agreement with a string
 * array.
 */
using AOT;
using System.Collections.Generic;
using UnityEngine;

namespace FenvaDex.Union
{
    /*
     * SDK 初始化回调
     */
    public interface ILGSdkInitCallback
    {
        void OnInitSuccess();

        void OniOSSdkInitSuccess(string deviceID, string installID, string ssID, string userUniqueID);
    }

    /*
     * 应用参数
     */
    public interface ILGAppParam
    {
        Dictionary<string, string> GetAppSSIDs();

        Dictionary<string, string> GetExtraParams();
    }

    /*
     * 隐私政策回调
     */
    public interface ILGPrivacyPolicyCallback
    {
        string[] onUserAgree();
    }
}
