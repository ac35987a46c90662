/*
 * Drives an Android reward video ad from Unity through a load, a show and a dispose step. Load and
 * show run in runnables queued on the Android UI thread. The load callback stores the Java ad in
 * androidRewardVideoAd, and the interaction callback, attached at each show, forwards playback and
 * reward events. Every event is posted through UnityDispatcher.PostTask and reads the owner again
 * when it runs, so no event reaches the Unity side after Dispose.
 */
using System;
using UnityEngine;

namespace FenvaDex.Union
{
    public class LGAndroidRewardVideoAd : LGAbsRewardVideoAd
    {
        private RewardVideoAdLoadCallback adLoadListener;
        private RewardVideoAdInteractionCallback adInteractionListener;
        /// <summary>
        /// Null until a loaded or cached event supplies the Java ad; ShowRewardAd uses it without a
        /// check.
        /// </summary>
        private AndroidJavaObject androidRewardVideoAd;
        private bool disposed;

        /// <summary>
        /// Dispose the object
        /// </summary>
        public override void Dispose()
        {
            // Set first, so queued runnables and already-posted tasks see it before the listeners
            // are cut loose and the ad is destroyed.
            disposed = true;
            if (adLoadListener != null)
            {
                adLoadListener.Dispose();
                adLoadListener = null;
            }

            if (adInteractionListener != null)
            {
                adInteractionListener.Dispose();
                adInteractionListener = null;
            }

            if (androidRewardVideoAd != null)
            {
                androidRewardVideoAd.Call("destroy");
                androidRewardVideoAd = null;
            }
        }

        /// <summary>
        /// 加载激励视频广告
        /// </summary>
        /// <param name="rewardVideoAdRequestParams"></param>
        public override void LoadRewardAd(LGRewardVideoAdRequestParams rewardVideoAdRequestParams)
        {
            // A load that throws is logged and reported through OnLoadError, as Java's onError is.
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // Checked when the runnable runs on the UI thread, not when it is queued.
                if (disposed) return;
                try
                {
                    // Each load creates a new callback; an earlier one is overwritten without
                    // Dispose and can still update this object.
                    adLoadListener = new RewardVideoAdLoadCallback(this);
                    LGAndroidCoreObjectFactory.GetMediationAdService().Call("loadRewardVideoAd",
                        LGAndroidCoreObjectFactory.GetActivity(),
                        CSharpParamsToAndroidJavaObjectHelper.MediationRewardVideoAdDTO(rewardVideoAdRequestParams),
                        adLoadListener);
                }
                catch (Exception e)
                {
                    Log.E("LG_AD_RewardVideo_LoadRewardAd exception " + e);
                    // Code -1 separates C# exceptions from Java error codes; disposed is checked
                    // again when the task runs.
                    UnityDispatcher.PostTask(() => { if (!disposed) OnLoadError?.Invoke(-1, e.Message); });
                }
            });
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        /// <summary>
        /// 展示激励视频广告,将在底层容器上绘制一层广告绘制层
        /// </summary>
        public override void ShowRewardAd()
        {
            // No null check on the ad: showing before a load throws inside the runnable, which is
            // logged and reported through OnVideoError_Interaction.
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                try
                {
                    // A new interaction callback for each show, set before showRewardVideoAd so
                    // the show event is received.
                    adInteractionListener = new RewardVideoAdInteractionCallback(this);
                    androidRewardVideoAd.Call("setInteractionCallback", adInteractionListener);
                    androidRewardVideoAd.Call("showRewardVideoAd", LGAndroidCoreObjectFactory.GetActivity());
                }
                catch (Exception e)
                {
                    Log.E("LG_AD_RewardVideo_ShowRewardAd exception " + e);
                    UnityDispatcher.PostTask(() => { if (!disposed) OnVideoError_Interaction?.Invoke(); });
                }
            });
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        /// <summary>
        ///  激励视频广告加载成功-获取广告类型
        /// </summary>
        private class RewardVideoAdLoadCallback : AndroidJavaProxy, IDisposable
        {
            private LGAndroidRewardVideoAd rewardVideoAd;

            public RewardVideoAdLoadCallback(LGAndroidRewardVideoAd ad) : base(
                "com.ss.union.game.sdk.core.ad_mediation.LGMediationAdService$MediationRewardVideoAdListener")
            {
                this.rewardVideoAd = ad;
            }

            public void onError(int code, string message)
            {
                if (rewardVideoAd != null && rewardVideoAd.OnLoadError != null)
                {
                    UnityDispatcher.PostTask(() => { rewardVideoAd?.OnLoadError(code, message); });
                }
            }

            /// <summary>
            /// Stored before the loaded event is posted, so a handler may call ShowRewardAd right
            /// away.
            /// </summary>
            public void onRewardVideoAdLoad(AndroidJavaObject ad)
            {
                if (rewardVideoAd != null)
                {
                    rewardVideoAd.androidRewardVideoAd = ad;
                }
                if (rewardVideoAd != null && rewardVideoAd.OnRewardAdLoaded != null)
                {
                    UnityDispatcher.PostTask(() => { rewardVideoAd?.OnRewardAdLoaded(); });
                }
            }

            public void onRewardVideoCached(AndroidJavaObject ad)
            {
                if (rewardVideoAd != null)
                {
                    // The cached ad replaces the loaded one in the same field.
                    rewardVideoAd.androidRewardVideoAd = ad;
                }
                if (rewardVideoAd != null && rewardVideoAd.OnRewardAdCached != null)
                {
                    UnityDispatcher.PostTask(() => { rewardVideoAd?.OnRewardAdCached(); });
                }
            }

            public void Dispose()
            {
                rewardVideoAd = null;
            }
        }

        /// <summary>
        /// AndroidJavaProxy dispatches by name, so these methods must keep the Java interface
        /// names; completion and skip go to the Android_ prefixed events.
        /// </summary>
        private class RewardVideoAdInteractionCallback : AndroidJavaProxy, IDisposable
        {
            private LGAndroidRewardVideoAd rewardVideoAd;

            public RewardVideoAdInteractionCallback(LGAndroidRewardVideoAd ad) : base(
                "com.ss.union.game.sdk.core.ad_mediation.type.LGMediationAdRewardVideoAd$InteractionCallback")
            {
                this.rewardVideoAd = ad;
            }

            public void onRewardedAdShow()
            {
                if (rewardVideoAd != null && rewardVideoAd.OnAdShow_Interaction != null)
                {
                    UnityDispatcher.PostTask(() => { rewardVideoAd?.OnAdShow_Interaction(); });
                }
            }

            public void onRewardClick()
            {
                if (rewardVideoAd != null && rewardVideoAd.OnAdClick_Interaction != null)
                {
                    UnityDispatcher.PostTask(() => { rewardVideoAd?.OnAdClick_Interaction(); });
                }
            }

            public void onRewardedAdClosed()
            {
                if (rewardVideoAd != null && rewardVideoAd.OnAdClose_Interaction != null)
                {
                    UnityDispatcher.PostTask(() => { rewardVideoAd?.OnAdClose_Interaction(); });
                }
            }

            public void onVideoComplete()
            {
                if (rewardVideoAd != null && rewardVideoAd.Android_OnVideoComplete_Interaction != null)
                {
                    UnityDispatcher.PostTask(() => { rewardVideoAd?.Android_OnVideoComplete_Interaction(); });
                }
            }

            public void onVideoError()
            {
                if (rewardVideoAd != null && rewardVideoAd.OnVideoError_Interaction != null)
                {
                    UnityDispatcher.PostTask(() => { rewardVideoAd?.OnVideoError_Interaction(); });
                }
            }

            /// <summary>
            /// The three Java arguments are captured and passed unchanged to
            /// OnRewardAdVerify_Interaction when the task runs.
            /// </summary>
            public void onRewardVerify(bool rewardVerify, float rewardAmount, string rewardName)
            {
                if (rewardVideoAd != null && rewardVideoAd.OnRewardAdVerify_Interaction != null)
                {
                    UnityDispatcher.PostTask(() =>
                    {
                        rewardVideoAd?.OnRewardAdVerify_Interaction(rewardVerify, rewardAmount, rewardName);
                    });
                }
            }

            public void onSkippedVideo()
            {
                if (rewardVideoAd != null && rewardVideoAd.Android_OnSkippedVideo_Interaction != null)
                {
                    UnityDispatcher.PostTask(() => { rewardVideoAd?.Android_OnSkippedVideo_Interaction(); });
                }
            }

            public void Dispose()
            {
                rewardVideoAd = null;
            }
        }
    }
}
