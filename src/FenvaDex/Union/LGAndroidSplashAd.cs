/*
 * Drives an Android splash ad from Unity: it loads the ad through the mediation ad service, using
 * a splash request that carries a timeout, then shows the loaded Java ad. The work runs in
 * runnables on the Android UI thread, and two AndroidJavaProxy callbacks bring results back. The
 * load callback stores the ad in androidSplashAd, and the interaction callback is attached at
 * show. Java events are renamed on the way: show becomes OnWillVisible_Interaction, click becomes
 * OnDidClick_Interaction, skip becomes Android_OnSkipClick_Interaction and dismiss becomes
 * OnAdClose_Interaction. Each event is posted through UnityDispatcher.PostTask.
 */
using System;
using UnityEngine;

namespace FenvaDex.Union
{
    public class LGAndroidSplashAd : LGAbsSplashAd
    {
        /// <summary>
        /// Log prefix; each method appends its own suffix.
        /// </summary>
        private static string TAG_SPLASH = "LG_AD_Splash";
        private SplashAdLoadCallback adLoadListener;
        /// <summary>
        /// Set by the load callback; only Dispose calls destroy on it, and a later load overwrites
        /// it.
        /// </summary>
        private AndroidJavaObject androidSplashAd;
        private SplashAdInteractionCallback adInteractionListener;
        private bool disposed;

        /// <summary>
        /// Dispose the object
        /// </summary>
        public override void Dispose()
        {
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

            if (androidSplashAd != null)
            {
                androidSplashAd.Call("destroy");
                androidSplashAd = null;
            }
        }

        /// <summary>
        /// 加载开屏广告
        /// </summary>
        public override void LoadSplashAd(LGSplashAdRequestParams requestParams)
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // Checked when the runnable runs, so a Dispose earlier in the UI queue stops the
                // load.
                if (disposed) return;
                try
                {
                    // A new callback for each load; an earlier one is overwritten without Dispose.
                    adLoadListener = new SplashAdLoadCallback(this);
                    LGAndroidCoreObjectFactory.GetMediationAdService().Call("loadSplashAd",
                        LGAndroidCoreObjectFactory.GetActivity(),
                        CSharpParamsToAndroidJavaObjectHelper.MediationSplashAdDTO(requestParams),
                        adLoadListener);
                }
                catch (Exception e)
                {
                    Log.E(TAG_SPLASH + "_LoadSplashAd exception " + e?.ToString());
                    // -1 marks an exception thrown on the C# side; the posted task checks disposed
                    // again.
                    UnityDispatcher.PostTask(() => { if (!disposed) OnLoadError?.Invoke(-1, e.Message); });
                }
            });
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        /// <summary>
        /// 展示开屏广告
        /// </summary>
        public override void ShowSplashAd()
        {
            // No check on androidSplashAd: a show before a load succeeds throws inside the
            // runnable and is only logged, with no event raised.
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                try
                {
                    // The callback is attached before showAd so the show event reaches it.
                    adInteractionListener = new SplashAdInteractionCallback(this);
                    androidSplashAd.Call("setInteractionCallback", adInteractionListener);
                    androidSplashAd.Call("showAd", LGAndroidCoreObjectFactory.GetActivity());
                }
                catch (Exception e)
                {
                    Log.E(TAG_SPLASH + "_ShowSplashAd exception " + e?.ToString());
                }
            });
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        /// <summary>
        ///  开屏
        /// </summary>
        private class SplashAdLoadCallback : AndroidJavaProxy, IDisposable
        {
            private LGAndroidSplashAd lgAndroidSplashAd;

            public SplashAdLoadCallback(LGAndroidSplashAd lgAndroidSplashAd) : base(
                "com.ss.union.game.sdk.core.ad_mediation.LGMediationAdService$MediationSplashAdListener")
            {
                this.lgAndroidSplashAd = lgAndroidSplashAd;
            }

            public void onError(int code, string message)
            {
                if (lgAndroidSplashAd != null && lgAndroidSplashAd.OnLoadError != null)
                {
                    UnityDispatcher.PostTask(() => { lgAndroidSplashAd?.OnLoadError(code, message); });
                }
            }

            /// <summary>
            /// A load timeout is a separate Java event and goes to AndroidOnTimeout, not
            /// OnLoadError.
            /// </summary>
            public void onTimeout()
            {
                if (lgAndroidSplashAd != null && lgAndroidSplashAd.AndroidOnTimeout != null)
                {
                    UnityDispatcher.PostTask(() => { lgAndroidSplashAd?.AndroidOnTimeout(); });
                }
            }

            public void onSplashAdLoad(AndroidJavaObject androidJavaObject)
            {
                if (lgAndroidSplashAd != null)
                {
                    // Stored before the loaded event is posted, so a handler that calls
                    // ShowSplashAd finds it.
                    lgAndroidSplashAd.androidSplashAd = androidJavaObject;
                    if (lgAndroidSplashAd.OnSplashAdLoaded != null)
                    {
                        UnityDispatcher.PostTask(() => { lgAndroidSplashAd?.OnSplashAdLoaded(); });
                    }
                }
            }

            /// <summary>
            /// Dispose the object
            /// </summary>
            public void Dispose()
            {
                lgAndroidSplashAd = null;
            }
        }
        
        /// <summary>
        /// Forwards show, click, skip and dismiss events; each task reads the owner again, so a
        /// Dispose before it runs drops the event.
        /// </summary>
        private class SplashAdInteractionCallback : AndroidJavaProxy, IDisposable
        {
            private LGAndroidSplashAd lgAndroidSplashAd;

            public SplashAdInteractionCallback(LGAndroidSplashAd lgAndroidSplashAd) : base(
                "com.ss.union.game.sdk.core.ad_mediation.type.LGMediationAdSplashAd$InteractionCallback")
            {
                this.lgAndroidSplashAd = lgAndroidSplashAd;
            }

            public void onAdShow()
            {
                if (lgAndroidSplashAd != null && lgAndroidSplashAd.OnWillVisible_Interaction != null)
                {
                    UnityDispatcher.PostTask(() => { lgAndroidSplashAd?.OnWillVisible_Interaction(); });
                }
            }

            public void onAdClicked()
            {
                if (lgAndroidSplashAd != null && lgAndroidSplashAd.OnDidClick_Interaction != null)
                {
                    UnityDispatcher.PostTask(() => { lgAndroidSplashAd?.OnDidClick_Interaction(); });
                }
            }

            public void onAdSkip()
            {
                if (lgAndroidSplashAd != null && lgAndroidSplashAd.Android_OnSkipClick_Interaction != null)
                {
                    UnityDispatcher.PostTask(() => { lgAndroidSplashAd?.Android_OnSkipClick_Interaction(); });
                }
            }

            public void onAdDismiss()
            {
                if (lgAndroidSplashAd != null && lgAndroidSplashAd.OnAdClose_Interaction != null)
                {
                    UnityDispatcher.PostTask(() => { lgAndroidSplashAd?.OnAdClose_Interaction(); });
                }
            }

            public void Dispose()
            {
                lgAndroidSplashAd = null;
            }
        }
    }
}
