/*
 * Drives an Android full-screen video ad from Unity: it loads the ad through the mediation ad
 * service, then shows the returned Java ad. Both steps run inside runnables queued on the Android
 * UI thread. Their Java results come back through two AndroidJavaProxy callbacks, one for loading
 * and one attached at show time. The load callback stores the Java ad object in
 * androidFullScreenAd, which ShowFullScreenAd needs. Every event is forwarded through
 * UnityDispatcher.PostTask, and Dispose detaches both callbacks and destroys the Java ad.
 */
using System;
using UnityEngine;

namespace FenvaDex.Union
{
    public class LGAndroidFullScreenVideoAd : LGAbsFullScreenVideoAd
    {
        private FullScreenVideoAdLoadCallback adLoadListener;
        private FullScreenVideoAdInteractionCallback adInteractionListener;
        /// <summary>
        /// Null until the load callback reports a loaded or cached ad, and null again after
        /// Dispose.
        /// </summary>
        private AndroidJavaObject androidFullScreenAd;
        /// <summary>
        /// Set only by Dispose; the load runnable and the posted error tasks check it.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Dispose the object
        /// </summary>
        public override void Dispose()
        {
            // Listeners are detached before destroy so callbacks racing with teardown, and the
            // tasks they already posted, do nothing.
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

            if (androidFullScreenAd != null)
            {
                androidFullScreenAd.Call("destroy");
                androidFullScreenAd = null;
            }
        }

        /// <summary>
        /// 加载全屏视频广告
        /// </summary>
        /// <param name="fullScreenVideoAdRequestParams"></param>
        public override void LoadFullScreenAd(LGFullScreenVideoAdRequestParams fullScreenVideoAdRequestParams)
        {
            // A load that throws is logged and reported through OnLoadError, as Java's onError is.
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // Checked when the runnable runs, so a Dispose that comes before it on the UI
                // thread stops the load.
                if (disposed) return;
                try
                {
                    // A fresh callback for each load; any earlier callback is overwritten without
                    // Dispose and keeps its reference to this object.
                    adLoadListener = new FullScreenVideoAdLoadCallback(this);
                    LGAndroidCoreObjectFactory.GetMediationAdService().Call("loadFullScreenVideoAd",
                        LGAndroidCoreObjectFactory.GetActivity(),
                        CSharpParamsToAndroidJavaObjectHelper.MediationFullScreenVideoAdDTO(
                            fullScreenVideoAdRequestParams), adLoadListener);
                }
                catch (Exception e)
                {
                    Log.E("LG_AD_FullScreenVideo_LoadFullScreenAd exception " + e);
                    // Code -1 marks an exception thrown on the C# side rather than a Java error
                    // code; the task checks disposed when it runs.
                    UnityDispatcher.PostTask(() => { if (!disposed) OnLoadError?.Invoke(-1, e.Message); });
                }
            });
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        /// <summary>
        /// 展示全屏视频广告,将在底层容器上绘制一层广告绘制层
        /// </summary>
        public override void ShowFullScreenAd()
        {
            // Checked on the calling thread: with no loaded ad, nothing is queued and no event is
            // raised.
            if (androidFullScreenAd != null)
            {
                AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
                {
                    try
                    {
                        // The callback is set before showFullScreenVideoAd so the show event and
                        // every later event reach it.
                        adInteractionListener = new FullScreenVideoAdInteractionCallback(this);
                        androidFullScreenAd.Call("setInteractionCallback", adInteractionListener);
                        androidFullScreenAd.Call("showFullScreenVideoAd", LGAndroidCoreObjectFactory.GetActivity());
                    }
                    catch (Exception e)
                    {
                        Log.E("LG_AD_FullScreenVideo_ShowFullScreenAd exception " + e);
                        // A failed show is reported as a video error, so callers get the same
                        // event as for a Java playback error.
                        UnityDispatcher.PostTask(() => { if (!disposed) OnVideoError_Interaction?.Invoke(); });
                    }
                });
                LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
            }
        }

        /// <summary>
        /// Proxy for the Java load listener; its method names must match the Java interface because
        /// AndroidJavaProxy dispatches by name.
        /// </summary>
        private class FullScreenVideoAdLoadCallback : AndroidJavaProxy, IDisposable
        {
            private LGAndroidFullScreenVideoAd fullScreenVideoAd;

            public FullScreenVideoAdLoadCallback(LGAndroidFullScreenVideoAd ad) : base(
                "com.ss.union.game.sdk.core.ad_mediation.LGMediationAdService$MediationFullScreenVideoAdListener")
            {
                this.fullScreenVideoAd = ad;
            }

            public void onError(int code, string message)
            {
                if (fullScreenVideoAd != null && fullScreenVideoAd.OnLoadError != null)
                {
                    UnityDispatcher.PostTask(() => { fullScreenVideoAd?.OnLoadError(code, message); });
                }
            }

            public void onFullVideoAdLoad(AndroidJavaObject ad)
            {
                if (fullScreenVideoAd != null)
                {
                    // Stored before the loaded event is posted, so a handler that calls
                    // ShowFullScreenAd finds the ad.
                    fullScreenVideoAd.androidFullScreenAd = ad;
                }
                if (fullScreenVideoAd != null && fullScreenVideoAd.OnFullScreenVideoAdLoaded != null)
                {
                    UnityDispatcher.PostTask(() => { fullScreenVideoAd?.OnFullScreenVideoAdLoaded(); });
                }
            }

            public void onFullVideoCached(AndroidJavaObject ad)
            {
                if (fullScreenVideoAd != null)
                {
                    // The cached event also stores the ad it carries, replacing the one from the
                    // loaded event.
                    fullScreenVideoAd.androidFullScreenAd = ad;
                }
                // Handlers are checked when the Java event arrives; a handler added after that
                // point does not receive this event.
                if (fullScreenVideoAd != null && fullScreenVideoAd.OnFullScreenVideoAdCached != null)
                {
                    UnityDispatcher.PostTask(() => { fullScreenVideoAd?.OnFullScreenVideoAdCached(); });
                }
            }

            public void Dispose()
            {
                fullScreenVideoAd = null;
            }
        }

        /// <summary>
        /// Forwards the playback events of one show to this object's events; each posted task reads
        /// the owner again, so a Dispose before it runs drops the event.
        /// </summary>
        private class FullScreenVideoAdInteractionCallback : AndroidJavaProxy, IDisposable
        {
            private LGAndroidFullScreenVideoAd fullScreenVideoAd;

            public FullScreenVideoAdInteractionCallback(LGAndroidFullScreenVideoAd ad) : base(
                "com.ss.union.game.sdk.core.ad_mediation.type.LGMediationAdFullScreenVideoAd$InteractionCallback")
            {
                this.fullScreenVideoAd = ad;
            }

            public void onFullVideoAdShow()
            {
                if (fullScreenVideoAd != null && fullScreenVideoAd.OnAdShow_Interaction != null)
                {
                    UnityDispatcher.PostTask(() => { fullScreenVideoAd?.OnAdShow_Interaction(); });
                }
            }

            public void onFullVideoAdClick()
            {
                if (fullScreenVideoAd != null && fullScreenVideoAd.OnVideoAdClick_Interaction != null)
                {
                    UnityDispatcher.PostTask(() =>
                    {
                        fullScreenVideoAd?.OnVideoAdClick_Interaction();
                    });
                }
            }

            public void onFullVideoAdClosed()
            {
                if (fullScreenVideoAd != null && fullScreenVideoAd.OnAdClose_Interaction != null)
                {
                    UnityDispatcher.PostTask(() =>
                    {
                        fullScreenVideoAd?.OnAdClose_Interaction();
                    });
                }
            }

            public void onVideoComplete()
            {
                if (fullScreenVideoAd != null && fullScreenVideoAd.OnVideoComplete_Interaction != null)
                {
                    UnityDispatcher.PostTask(() =>
                    {
                        fullScreenVideoAd?.OnVideoComplete_Interaction();
                    });
                }
            }

            public void onVideoError()
            {
                if (fullScreenVideoAd != null && fullScreenVideoAd.OnVideoError_Interaction != null)
                {
                    UnityDispatcher.PostTask(() =>
                    {
                        fullScreenVideoAd?.OnVideoError_Interaction();
                    });
                }
            }

            public void onSkippedVideo()
            {
                if (fullScreenVideoAd != null && fullScreenVideoAd.OnSkippedVideo_Interaction != null)
                {
                    UnityDispatcher.PostTask(() =>
                    {
                        fullScreenVideoAd?.OnSkippedVideo_Interaction();
                    });
                }
            }

            public void Dispose()
            {
                fullScreenVideoAd = null;
            }
        }
    }
}
