/*
 * Drives one Android banner ad from Unity: it loads the banner through the mediation ad service,
 * shows it at a position, removes it and destroys it. Every Java call is wrapped in a runnable and
 * queued on the Android UI thread through the Activity, so the public methods return before the
 * work is done. Two AndroidJavaProxy callbacks carry Java events back. The load callback stores
 * the loaded banner in androidBannerAd, and a new interaction callback is attached at each show.
 * Each callback holds a reference to this object and hands events to UnityDispatcher.PostTask
 * instead of raising them on the Java calling thread.
 */
using UnityEngine;
using System;

namespace FenvaDex.Union
{
    public class LGAndroidBannerAd : LGAbsBannerAd
    {
        /// <summary>
        /// Prefix for log lines; each method appends its own suffix.
        /// </summary>
        private static string TAG_BANNER = "LG_AD_Banner";
        private BannerAdLoadCallback adLoadListener;
        /// <summary>
        /// Set only by the load callback; it is null until a load succeeds and null again after
        /// Dispose.
        /// </summary>
        private AndroidJavaObject androidBannerAd;
        private BannerAdInteractionCallback adInteractionListener;
        /// <summary>
        /// Read by queued runnables and posted tasks, which run later, so they can skip their work
        /// after Dispose.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Dispose the object
        /// </summary>
        public override void Dispose()
        {
            // Listeners are cut from this object before the Java ad is destroyed, so late Java
            // callbacks, and the tasks they already posted, find a null owner and do nothing; a
            // load still waiting for the UI thread starts nothing.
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

            if (androidBannerAd != null)
            {
                androidBannerAd.Call("destroy");
                androidBannerAd = null;
            }
        }

        /// <summary>
        /// The load listener is created on the UI thread inside the runnable; a second load
        /// disposes the old one and replaces it. A load that throws is reported through OnLoadError.
        /// </summary>
        public override void LoadBannerAd(LGBannerAdRequestParams bannerAdRequestParams)
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                if (disposed) return;
                try
                {
                    // Cutting the old listener loose means a late result from the earlier load can
                    // neither replace the stored banner nor raise events.
                    adLoadListener?.Dispose();
                    adLoadListener = new BannerAdLoadCallback(this);
                    LGAndroidCoreObjectFactory.GetMediationAdService().Call("loadBannerAd",
                        LGAndroidCoreObjectFactory.GetActivity(),
                        CSharpParamsToAndroidJavaObjectHelper.MediationBannerAdDTO(bannerAdRequestParams),
                        adLoadListener);
                }
                catch (Exception e)
                {
                    // Errors thrown on the C# side, such as a failed JNI call, are reported with
                    // code -1 and the exception message.
                    Log.E(TAG_BANNER + "_LoadBannerAd exception " + e?.ToString());
                    // disposed is checked again when the posted task runs, since Dispose may come
                    // between posting and running.
                    UnityDispatcher.PostTask(() => { if (!disposed) OnLoadError?.Invoke(-1, e.Message); });
                }
            });
            // Runs the runnable on the Android UI thread; LoadBannerAd itself returns at once.
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        /// <summary>
        /// Nothing checks androidBannerAd here: before a load succeeds, or after Dispose, the call
        /// throws inside the runnable and is only logged, with no event raised.
        /// </summary>
        public override void ShowBannerAd(int x, int y)
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                try
                {
                    // The interaction callback is attached before show so the first show event
                    // already reaches it; each show creates a new callback and stores it in the
                    // field.
                    adInteractionListener = new BannerAdInteractionCallback(this);
                    androidBannerAd.Call("setInteractionCallback", adInteractionListener);
                    androidBannerAd.Call("show", LGAndroidCoreObjectFactory.GetActivity(), x, y);
                }
                catch (Exception e)
                {
                    Log.E(TAG_BANNER + "_ShowBannerAd exception " + e?.ToString());
                }
            });
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        public override void RemoveBannerAd()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                try
                {
                    // Only takes the banner off the screen; the Java object and its reference
                    // stay, whereas Dispose destroys them.
                    androidBannerAd.Call("remove");
                }
                catch (Exception e)
                {
                    Log.E(TAG_BANNER + "_RemoveBannerAd exception " + e?.ToString());
                }
            });
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }
        
        /// <summary>
        /// Forwards Java interaction events to this banner's events; method names must match the
        /// Java interface, since AndroidJavaProxy dispatches by name. Each handler is checked
        /// before posting, and the owner is read again inside the task, so a Dispose in between
        /// drops the event.
        /// </summary>
        private class BannerAdInteractionCallback : AndroidJavaProxy, IDisposable
        {
            private LGAndroidBannerAd lgAndroidBannerAd;

            public BannerAdInteractionCallback(LGAndroidBannerAd lgAndroidBannerAd) : base(
                "com.ss.union.game.sdk.core.ad_mediation.type.LGMediationAdBannerAd$InteractionCallback")
            {
                this.lgAndroidBannerAd = lgAndroidBannerAd;
            }

            public void onAdOpened()
            {
                if (lgAndroidBannerAd != null && lgAndroidBannerAd.OnAdOpened_Interaction != null)
                {
                    UnityDispatcher.PostTask(() => { lgAndroidBannerAd?.OnAdOpened_Interaction(); });
                }
            }

            public void onAdClosed()
            {
                if (lgAndroidBannerAd != null && lgAndroidBannerAd.OnAdClosed_Interaction != null)
                {
                    UnityDispatcher.PostTask(() =>
                    {
                        // The Java close event has no arguments, so both close arguments are
                        // passed as empty strings.
                        lgAndroidBannerAd?.OnAdClosed_Interaction(string.Empty, string.Empty);
                    });
                }
            }

            public void onAdClicked()
            {
                if (lgAndroidBannerAd != null && lgAndroidBannerAd.OnAdClicked_Interaction != null)
                {
                    UnityDispatcher.PostTask(() => { lgAndroidBannerAd?.OnAdClicked_Interaction(); });
                }
            }

            public void onAdShow()
            {
                if (lgAndroidBannerAd != null && lgAndroidBannerAd.OnAdShow_Interaction != null)
                {
                    UnityDispatcher.PostTask(() => { lgAndroidBannerAd?.OnAdShow_Interaction(); });
                }
            }

            /// <summary>
            /// Accepted and ignored; no event is raised for leaving the application.
            /// </summary>
            public void onAdLeftApplication()
            {
            }

            public void Dispose()
            {
                lgAndroidBannerAd = null;
            }
        }

        /// <summary>
        /// Receives the outcome of one LoadBannerAd call; the next load or Dispose disposes it and
        /// replaces it.
        /// </summary>
        private class BannerAdLoadCallback : AndroidJavaProxy, IDisposable
        {
            private LGAndroidBannerAd lgAndroidBannerAd;

            public BannerAdLoadCallback(LGAndroidBannerAd lgAndroidBannerAd) : base(
                "com.ss.union.game.sdk.core.ad_mediation.LGMediationAdService$MediationBannerAdListener")
            {
                this.lgAndroidBannerAd = lgAndroidBannerAd;
            }

            public void onError(int code, string message)
            {
                if(lgAndroidBannerAd != null && lgAndroidBannerAd.OnLoadError != null)
                {
                    UnityDispatcher.PostTask(() => { lgAndroidBannerAd?.OnLoadError(code, message); });
                }
            }

            /// <summary>
            /// The ad reference is stored before the loaded event is posted, so a handler that
            /// calls Show finds it set; the banner of an earlier load is destroyed.
            /// </summary>
            public void onBannerAdLoad(AndroidJavaObject ad)
            {
                if (lgAndroidBannerAd != null)
                {
                    // The earlier banner is destroyed only when a different object arrives, so a
                    // repeated delivery of the same object keeps it alive.
                    if (lgAndroidBannerAd.androidBannerAd != null && lgAndroidBannerAd.androidBannerAd != ad)
                    {
                        lgAndroidBannerAd.androidBannerAd.Call("destroy");
                    }
                    lgAndroidBannerAd.androidBannerAd = ad;
                    if (lgAndroidBannerAd.OnBannerAdLoaded != null)
                    {
                        UnityDispatcher.PostTask(() => { lgAndroidBannerAd?.OnBannerAdLoaded(); });
                    }
                }
            }

            /// <summary>
            /// Dispose the object
            /// </summary>
            public void Dispose()
            {
                lgAndroidBannerAd = null;
            }
        }
    }
}
