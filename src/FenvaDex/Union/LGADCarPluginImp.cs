/*
 * Declares the callback contracts through which Douyin video sharing, screen recording, AI video
 * editing and SDK identifier updates report back to the game. Failures arrive either as a result
 * object or as an integer code with a message, and album saves arrive as a list of file paths.
 */
using UnityEngine;
using UnityEngine.UI;
using FenvaDex.Union;
using System.Collections.Generic;

namespace FenvaDex.Union
{
    /*
    * 分享回调接收器基类
    */
    public interface ILGDouYinShareCallback
    {
        void OnFail(LGDouYinShareResult shareResult);
        void OnSuc(LGDouYinShareResult shareResult);
        void OnSaveAlbum(List<string> filePathList);
    }

    /*
    * 高质量分享回调接收器基类
    */
    public interface ILGHighQualityDouyinShareCallback
    {
        void OnStartShare();
        void OnError(int code, string msg);
    }

    /*
    * 快速分享回调接收器
    */
    public interface ILGQuickDouyinShareCallback
    {
        /// <summary>
        /// Besides the preview result, this interface repeats the start, error, success and album
        /// signatures of the two interfaces above without inheriting them, so one method in a class
        /// implementing several of them satisfies every matching signature.
        /// </summary>
        void OnPreviewReusult(bool result, int code, string msg);
        void OnStartShare();
        void OnError(int code, string msg);
        void OnSuc(LGDouYinShareResult shareResult);
        void OnSaveAlbum(List<string> filePathList);

    }

    /*
     * 屏幕录制回调接收器
     */
    public interface ILGScreenRecordCallback
    {

        //录屏失败
        void OnFail(LGScreenRecordResult recordResult);

        //录屏成功
        void OnSuc(LGScreenRecordResult recordResult);

        //录屏视频剪辑过程进度回调
        void OnEditingProgress(int progress);

        //停止录制成功
        void AutoStopRecod(LGScreenRecordResult recordResult);
    }

    // 通用视频创作玩法回调SDK基类
    public interface ILGAIVideoEditorShareCallback
    {
        //AI视频编辑失败
        void OnFail(LGAIVideoEditorShareResult shareResult);

        //AI视频编辑成功
        void OnSuc(LGAIVideoEditorShareResult shareResult);

        //AI视频编辑过程进度回调
        void OnEditingProgress(int progress);
    }


    /// <summary>
    /// 获取SDK数据调用接口
    /// </summary>
    public interface ILGLogDataChangeCallback
    {
        void OnIdLoaded(string did, string iid, string ssid);

        /// <summary>
        /// Gives old and new values for the same three identifiers passed to OnIdLoaded, in the
        /// same did, iid, ssid order, plus a changed flag.
        /// </summary>
        void OnRemoteIdGet(bool changed, string oldDid, string newDid, string oldIid, string newIid, string oldSsid, string newSsid);

        void OnRemoteConfigGet(bool changed, string config);

        void OnRemoteAbConfigGet(bool changed, string abConfig); // ->ab数据 改变时

        void OnAbVidsChange(string s, string s1);
    }

}
