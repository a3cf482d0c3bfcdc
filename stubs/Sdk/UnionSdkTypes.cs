// Stand-in for the ad SDK's own types (FenvaDex.Union): empty, because src/FenvaDex/Union only names
// them in callback interfaces that nothing in the game implements or calls.
namespace FenvaDex.Union
{
    public class LGSplashAd { }
    public class LGNativeAd { }
    public class LGExpressAd { }
    public class LGDouYinShareResult { }
    public class LGScreenRecordResult { }
    public class LGAIVideoEditorShareResult { }
    public class LGSDKBaseResult { }
    public class LGAntiAddictionGlobalResult { }
    public enum LGPermissionsCheckType { }
    public class LightBeforePayInfo { }
    public class LightResultInfo { }
    public class LightIsCanPayResultInfo { }
}
