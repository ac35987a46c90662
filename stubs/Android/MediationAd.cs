// Stands in for the Java side of the Android SDK: the mediation ad service, its four ads and the request DTOs.
// A load with an empty code id answers onError, else the ad's load and cached callbacks; show plays the ad through.
using UnityEngine;
using com.unity3d.player;

namespace com.ss.union.game.sdk.core.ad_mediation
{
    public class LGMediationAdService
    {
        /// <summary>For tests: every load answers onError.</summary>
        public static bool LoadFails;
        /// <summary>For tests: videos are skipped instead of watched to the end.</summary>
        public static bool SkipVideos;

        private static bool Refused(dto.LGMediationAdBaseConfigAdDTO request, AndroidJavaProxy listener)
        {
            if (string.IsNullOrEmpty(request.codeID) || LoadFails)
            {
                listener.Invoke("onError", new object[] { -1, LoadFails ? "no ad to fill" : "empty code id" });
                return true;
            }
            return false;
        }

        /// <summary>
        /// All callbacks fire before this method returns, whereas a real ad load answers later,
        /// after a network request.
        /// </summary>
        public void loadRewardVideoAd(UnityPlayerActivity activity, dto.LGMediationAdRewardVideoAdDTO request, AndroidJavaProxy listener)
        {
            if (Refused(request, listener)) return;
            type.LGMediationAdRewardVideoAd ad = new type.LGMediationAdRewardVideoAd(request);
            listener.Invoke("onRewardVideoAdLoad", new object[] { ad });
            listener.Invoke("onRewardVideoCached", new object[] { ad });
        }

        public void loadFullScreenVideoAd(UnityPlayerActivity activity, dto.LGMediationAdFullScreenVideoAdDTO request, AndroidJavaProxy listener)
        {
            if (Refused(request, listener)) return;
            type.LGMediationAdFullScreenVideoAd ad = new type.LGMediationAdFullScreenVideoAd();
            listener.Invoke("onFullVideoAdLoad", new object[] { ad });
            listener.Invoke("onFullVideoCached", new object[] { ad });
        }

        public void loadBannerAd(UnityPlayerActivity activity, dto.LGMediationAdNativeBannerAdDTO request, AndroidJavaProxy listener)
        {
            if (Refused(request, listener)) return;
            listener.Invoke("onBannerAdLoad", new object[] { new type.LGMediationAdBannerAd() });
        }

        public void loadSplashAd(UnityPlayerActivity activity, dto.LGMediationAdSplashAdDTO request, AndroidJavaProxy listener)
        {
            if (Refused(request, listener)) return;
            listener.Invoke("onSplashAdLoad", new object[] { new type.LGMediationAdSplashAd() });
        }
    }
}

namespace com.ss.union.game.sdk.core.ad_mediation.type
{
    public class LGMediationAdRewardVideoAd
    {
        private readonly dto.LGMediationAdRewardVideoAdDTO request;
        private AndroidJavaProxy callback;
        private bool destroyed;

        public LGMediationAdRewardVideoAd(dto.LGMediationAdRewardVideoAdDTO request) { this.request = request; }
        public void setInteractionCallback(AndroidJavaProxy callback) { this.callback = callback; }
        public void destroy() { destroyed = true; }

        /// <summary>Shown, watched to the end and rewarded (or skipped), then closed.</summary>
        public void showRewardVideoAd(UnityPlayerActivity activity)
        {
            if (destroyed) return;
            callback.Invoke("onRewardedAdShow", new object[0]);
            if (LGMediationAdService.SkipVideos)
            {
                callback.Invoke("onSkippedVideo", new object[0]);
            }
            else
            {
                callback.Invoke("onVideoComplete", new object[0]);
                callback.Invoke("onRewardVerify", new object[] { true, (float)request.rewardAmount, request.rewardName });
            }
            callback.Invoke("onRewardedAdClosed", new object[0]);
        }
    }

    public class LGMediationAdFullScreenVideoAd
    {
        private AndroidJavaProxy callback;
        private bool destroyed;

        public void setInteractionCallback(AndroidJavaProxy callback) { this.callback = callback; }
        public void destroy() { destroyed = true; }

        public void showFullScreenVideoAd(UnityPlayerActivity activity)
        {
            if (destroyed) return;
            callback.Invoke("onFullVideoAdShow", new object[0]);
            callback.Invoke(LGMediationAdService.SkipVideos ? "onSkippedVideo" : "onVideoComplete", new object[0]);
            callback.Invoke("onFullVideoAdClosed", new object[0]);
        }
    }

    public class LGMediationAdBannerAd
    {
        private AndroidJavaProxy callback;
        private bool destroyed;

        public void setInteractionCallback(AndroidJavaProxy callback) { this.callback = callback; }
        public void destroy() { destroyed = true; }

        public void show(UnityPlayerActivity activity, int x, int y)
        {
            if (destroyed) return;
            callback.Invoke("onAdShow", new object[0]);
        }

        public void remove()
        {
            callback.Invoke("onAdClosed", new object[0]);
        }
    }

    public class LGMediationAdSplashAd
    {
        private AndroidJavaProxy callback;
        private bool destroyed;

        public void setInteractionCallback(AndroidJavaProxy callback) { this.callback = callback; }
        public void destroy() { destroyed = true; }

        public void showAd(UnityPlayerActivity activity)
        {
            if (destroyed) return;
            callback.Invoke("onAdShow", new object[0]);
            callback.Invoke("onAdDismiss", new object[0]);
        }
    }
}

namespace com.ss.union.game.sdk.core.ad_mediation.dto
{
    public class LGMediationAdBaseConfigAdDTO
    {
        public object context;
        public string codeID;
        public ExpectedImageSize expectedImageSize;
        public bool supDeepLink;
        public int requestAdCount;
        public int videoPlayOrientation;
        public bool isExpressAd;

        public void setCurrentIsExpressAd() { isExpressAd = true; }

        public class ExpectedImageSize
        {
            public int width;
            public int height;

            public ExpectedImageSize(int width, int height)
            {
                this.width = width;
                this.height = height;
            }
        }
    }

    public class LGMediationAdRewardVideoAdDTO : LGMediationAdBaseConfigAdDTO
    {
        public string userID;
        public string rewardName;
        public int rewardAmount;
        public string mediaExtra;
    }

    public class LGMediationAdFullScreenVideoAdDTO : LGMediationAdBaseConfigAdDTO
    {
    }

    public class LGMediationAdNativeBannerAdDTO : LGMediationAdBaseConfigAdDTO
    {
        public int refreshTime;
        public bool allowShowCloseBtn;
    }

    public class LGMediationAdSplashAdDTO : LGMediationAdBaseConfigAdDTO
    {
        public string defaultAdRitId;
        public int timeOut;
    }
}
