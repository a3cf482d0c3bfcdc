using UnityEngine;

namespace FenvaDex.Union
{
    // 苹果支付相关回调
    public interface ILGPayCallback
    {
        // 支付结果
        void OnPayResult(int error_code, string error_msg);

        // iOS 支付拉起之前的回调（只在 iOS 上生效）
        void iOSBeforePayFail(LightBeforePayInfo info);

        // iOS原生支付回调结果
        void iOSPayResult(LightResultInfo info);
    }

    // 设备App Store支付支持情况
    public interface ILGPaySupportCallback
    {
        // 支付支持情况的回调结果
        void OnResponse(int error_code, string error_msg);

        // iOS 支付支持情况的回调结果
        void iOSIsCanPayResult(LightIsCanPayResultInfo info);
    }
}
