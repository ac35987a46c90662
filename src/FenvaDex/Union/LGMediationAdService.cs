using System;

namespace FenvaDex.Union
{
    /// <summary>
    /// 聚合广告：每次调用创建一个新的广告对象
    /// </summary>
    public class LGMediationAdService : Singeton<LGMediationAdService>
    {
        /// <summary>
        /// 创建激励视频广告
        /// </summary>
        public LGAbsRewardVideoAd CreateRewardVideoAd()
        {
#if !UNITY_EDITOR && UNITY_ANDROID
            return new LGAndroidRewardVideoAd();
#else
            throw new NotImplementedException();
#endif
        }

        /// <summary>
        /// 创建全屏视频广告
        /// </summary>
        public LGAbsFullScreenVideoAd CreateFullScreenVideoAd()
        {
#if !UNITY_EDITOR && UNITY_ANDROID
            return new LGAndroidFullScreenVideoAd();
#else
            throw new NotImplementedException();
#endif
        }

        /// <summary>
        /// 创建 banner 广告
        /// </summary>
        public LGAbsBannerAd CreateBannerAd()
        {
#if UNITY_EDITOR
            return new LGEditorBannerAd();
#elif UNITY_ANDROID
            return new LGAndroidBannerAd();
#else
            throw new NotImplementedException();
#endif
        }

        /// <summary>
        /// 创建开屏广告
        /// </summary>
        public LGAbsSplashAd CreateSplashAd()
        {
#if UNITY_EDITOR
            return new LGEditorSplashAd();
#elif UNITY_ANDROID
            return new LGAndroidSplashAd();
#else
            throw new NotImplementedException();
#endif
        }
    }
}
