/*
 * Declares the callback notified just before a share video preview opens or closes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenvaDex.Union
{
    /*
     * 分享视频预览回调
     */
    public interface ILGDouyinShareVideoPreviewCallback
    {
        void OnPreviewWillShow();
        void OnPreviewWillClose();
    }
}
