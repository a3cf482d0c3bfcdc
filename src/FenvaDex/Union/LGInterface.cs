/*
 * Defines integer enums for ad interaction types, Douyin open SDK result codes and share media
 * types.
 */
namespace FenvaDex.Union
{
    public enum LGAdInteractionType {
        BROWSER = 2,
        /// <summary>
        /// Numbered on from BROWSER, so LANDING_PAGE is 3, DOWNLOAD 4 and DIAL 5, while UNKNOWN is
        /// set to -1 explicitly.
        /// </summary>
        LANDING_PAGE,
        DOWNLOAD,     // 下载类广告
        DIAL,         // 拨打电话
        UNKNOWN = -1, // 未知类型
    }

    public enum LGADouyinOpenSDKErrorCode : int
    {
        LGADouyinOpenSDKSuccess = 0,
        LGADouyinOpenSDKErrorCodeCommon = -1,
        LGADouyinOpenSDKErrorCodeUserCanceled = -2,
        LGADouyinOpenSDKErrorCodeSendFailed = -3,
        LGADouyinOpenSDKErrorCodeAuthDenied = -4,
        LGADouyinOpenSDKErrorCodeUnsupported = -5,
    }

    // 分享媒体类型
    public enum LGADouyinOpenSDKShareMediaType {
        LGADouyinOpenSDKShareMediaTypeImage = 0,
        LGADouyinOpenSDKShareMediaTypeVideo = 1,
    }
}
