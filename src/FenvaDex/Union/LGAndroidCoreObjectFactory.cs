/*
 * Holds the shared JNI handles and Java type names that the Android wrappers use. LGSDKCore and
 * LGLogHeaderManager are created once, when the static class is first touched. Each service getter
 * makes one static call on LGSDKCore and returns the service object it gets back, with nothing
 * cached. The string constants name Java classes and interfaces for the wrappers to use.
 * GetActivity reads the current activity from UnityPlayer once and keeps it in a static field for
 * all later calls.
 */
using UnityEngine;
namespace FenvaDex.Union
{
    public static class LGAndroidCoreObjectFactory
    {
        /// <summary>
        /// These are static readonly fields, so any exception thrown while creating the handles
        /// surfaces as a TypeInitializationException on the first use of this class.
        /// </summary>
        public static readonly AndroidJavaClass LGSDKCore = new AndroidJavaClass("com.ss.union.game.sdk.core.LGSDKCore");
        public static readonly AndroidJavaClass LGLogHeaderManager = new AndroidJavaClass("com.ss.union.game.sdk.core.applog.header.AppLogHeaderHelper");
        public const string Object_MediationAd_FullScreenVideoDTO = "com.ss.union.game.sdk.core.ad_mediation.dto.LGMediationAdFullScreenVideoAdDTO";
        public const string Object_MediationAd_RewardVideoAdDTO = "com.ss.union.game.sdk.core.ad_mediation.dto.LGMediationAdRewardVideoAdDTO";
        public const string Object_MediationAd_BannerAdDTO = "com.ss.union.game.sdk.core.ad_mediation.dto.LGMediationAdNativeBannerAdDTO";
        public const string Object_MediationAd_SplashAdDTO = "com.ss.union.game.sdk.core.ad_mediation.dto.LGMediationAdSplashAdDTO";
        /// <summary>
        /// The $ separates a nested Java type from its outer class, which is the binary-name form
        /// that JNI class lookups expect.
        /// </summary>
        public const string Object_MediationAd_ImageSizeDTO = "com.ss.union.game.sdk.core.ad_mediation.dto.LGMediationAdBaseConfigAdDTO$ExpectedImageSize";

        public const string Interface_MediationFullScreenVideoAdLoadListener = "com.ss.union.game.sdk.core.ad_mediation.LGMediationAdService$MediationFullScreenVideoAdListener";
        public const string Interface_MediationRewardVideoAdLoadListener = "com.ss.union.game.sdk.core.ad_mediation.LGMediationAdService$MediationRewardVideoAdListener";
        public const string Interface_MediationRewardVideoAd_InteractionCallback = "com.ss.union.game.sdk.core.ad_mediation.type.LGMediationAdRewardVideoAd$InteractionCallback";
        public const string Interface_MediationFullScreenVideoAd_InteractionCallback = "com.ss.union.game.sdk.core.ad_mediation.type.LGMediationAdFullScreenVideoAd$InteractionCallback";
        public const string Interface_Init_Callback = "com.ss.union.game.sdk.core.init.callback.LGSdkInitCallback";
        public const string Interface_DeepLink_Callback = "com.ss.union.game.sdk.core.valueAdded.callback.IDeeplinkInnerCallback";
        public const string Interface_RealName_Callback = "com.ss.union.game.sdk.core.realName.callback.LGRealNameCallback";
        public const string Interface_AntiAddiction_Global_Callback = "com.ss.union.game.sdk.core.antiAddiction.callback.LGAntiAddictionGlobalCallback";
        public const string Interface_Ad_Volume_Reward_Callback = "com.ss.union.game.sdk.core.vapp.callback.LGAdVolumeRewardCallBack";
        public const string Interface_MediationBannerAdLoadListener = "com.ss.union.game.sdk.core.ad_mediation.LGMediationAdService$MediationBannerAdListener";
        public const string Interface_MediationBanner_InteractionCallback = "com.ss.union.game.sdk.core.ad_mediation.type.LGMediationAdBannerAd$InteractionCallback";
        public const string Interface_MediationSplashAdLoadListener = "com.ss.union.game.sdk.core.ad_mediation.LGMediationAdService$MediationSplashAdListener";
        public const string Interface_MediationSplash_InteractionCallback = "com.ss.union.game.sdk.core.ad_mediation.type.LGMediationAdSplashAd$InteractionCallback";


        /// <summary>
        /// Filled on the first GetActivity call and never reset, so a later change of the current
        /// activity is not picked up.
        /// </summary>
        private static AndroidJavaObject activity;
        public static AndroidJavaObject GetDebugService()
        {
            // Each getter makes one static JNI call and returns a new wrapper for the service;
            // nothing here caches it.
            return LGSDKCore.CallStatic<AndroidJavaObject>("getDebugService");
        }
        public static AndroidJavaObject GetAddedService()
        {
            return LGSDKCore.CallStatic<AndroidJavaObject>("getAddedService");
        }
        public static AndroidJavaObject GetMediationAdService()
        {
            return LGSDKCore.CallStatic<AndroidJavaObject>("getMediationAdService");
        }

        public static AndroidJavaObject GetActivity()
        {
            // The UnityPlayer lookup runs only while the cache is empty, as on the first call;
            // later calls return the stored object directly.
            if (activity == null)
            {
                AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                Debug.Log("unityPlayer:" + player);
                activity = player.GetStatic<AndroidJavaObject>("currentActivity");//unity获取当前上下文（android中就是Activity） 
                Debug.Log("unityPlayer activity:" + activity);
            }
            return activity;
        }
    }
}
