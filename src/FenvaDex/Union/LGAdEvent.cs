/*
 * Declares listener interfaces for splash, native banner, express, rewarded video and full-screen
 * video ads, plus dislike and reward callbacks. Load listeners pair OnError(code, message) with a
 * method that hands over the loaded ad, and interaction listeners then report show, click, skip,
 * close or render events.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace FenvaDex.Union
{
    // TT 开屏广告 监听接口
    public interface ILGSplashAdInteractionListener
    {
        //广告点击
        void OnAdClicked(int view_Type);

        //广告完成展示
        void OnAdShow(int view_Type);

        void OnAdSkip();

        // 广告到时间自动跳转
        void OnAdTimeOver();

        void OnAdClose();
    }

    // TT 开屏广告 事件接口
    public interface ILGSplashAdListener
    {
        void OnError(int code, string message);

        void OnSplashAdLoad(LGSplashAd ad);
    }

    /// <summary>
    /// Inherits OnError and OnSplashAdLoad, so an implementer must supply those as well as the
    /// strategy trigger.
    /// </summary>
    public interface ILGStrategySplashAdListener : ILGSplashAdListener
    {
        void OnTriggerSplashStrategy(int code, string message);
    }

    public interface ILGNativeBannerAdCallback
    {
        void OnError(int code, string message);

        /// <summary>
        /// The ad arrives both as a raw AndroidJavaObject list and as a wrapped LGNativeAd;
        /// AndroidJavaObject wraps a Java object, so this path depends on the Android runtime.
        /// </summary>
        void OnNativeAdLoad(AndroidJavaObject list, LGNativeAd ad);
    }

    public interface ILGNativeAdInteractionCallback
    {
        void OnAdClicked();

        void OnAdShow();

        void OnAdDismiss();
    }

    public interface ILGDislikeInteractionCallback
    {
        void OnSelected(int position, string value);

        void OnCancel();
    }


    #region 信息流广告接口
    /// <summary>
    /// TT信息流广告回调
    /// </summary>
    public interface ILGExpressAdListener
    {
        void OnError(int code, string message);

        void OnExpressAdLoad(LGExpressAd ad);
    }

    public interface ILGExpressAdInteractionListener
    {
        /// <summary>
        /// Render success carries the rendered width and height as floats, while render failure
        /// carries a code and message instead.
        /// </summary>
        void OnAdViewRenderSucc(LGExpressAd ad, float width, float height);

        void OnAdViewRenderError(LGExpressAd ad, int code, string message);

        void OnAdShow(LGExpressAd ad);

        void OnAdClicked(LGExpressAd ad);
    }



    /**
    * 激励广告
    */

    public interface ILGRewardVideoAdCallback
    {
        void OnError(int code, string message);
        /// <summary>
        /// The loaded ad is typed as System.Object, so a handler must cast it before use.
        /// </summary>
        void OnRewardVideoAdLoad(System.Object ad);
    }

    /**
    * 插屏视频广告
    */

    public interface ILGFullScreenVideoAdCallback
    {
        void OnError(int code, string message);
        void OnFullScreenVideoAdLoad(System.Object ad);
    }


    /**
    * AD 音量回调
    */

    public interface ILGAdVolumeRewardCallBack
    {
        //激励 获得奖励时调用，
        void OnReward();

    }
    #endregion 信息流广告接口

}
