/*
 * Drives the floating-ball and ad-volume features through the static Java utility class held in
 * LGFloatBallUtils. Each public action wraps its Java call in a runnable posted to the activity's
 * UI thread and swallows any exception thrown there. Calls therefore return at once, and failures
 * on the Java side stay silent. The reward proxy reports rewards back by posting the given action
 * to the Unity main thread.
 */
using System;
using UnityEngine;
namespace FenvaDex.Union
{
    public class LGAndroidFloatBall : LGAbsFloatBall
    {
        public static readonly AndroidJavaClass LGFloatBallUtils = new AndroidJavaClass("com.ss.union.game.sdk.core.vapp.LGFloatBallUtils");
        private sealed class AndroidAdVolumeRewardCallback : AndroidJavaProxy
        {
            private Action _OnRewardCallback;
            public AndroidAdVolumeRewardCallback(Action onRewardCallback) : base("com.ss.union.game.sdk.core.vapp.callback.LGAdVolumeRewardCallBack")
            {
                _OnRewardCallback = onRewardCallback;
            }

            /// <summary>
            /// Java calls this by name from its own thread; a null action turns every reward into a
            /// no-op.
            /// </summary>
            public void onReward()
            {
                if(_OnRewardCallback!=null)
                {
                    UnityDispatcher.PostTask(() =>
                    {
                        _OnRewardCallback();
                    });
                }
            }
        }
        public override void TryShowAdVolumeInRewardVideoScene(Action onRewardCallback)
        {
            AndroidJavaRunnable showAdVolumeRunnable = new AndroidJavaRunnable(() =>
            {
                try
                {
                    // The activity lookup and the new reward proxy happen on the UI thread when
                    // the runnable runs, not at the time this method is called.
                    LGFloatBallUtils.CallStatic("tryShowAdVolumeInRewardVideoScene", LGAndroidCoreObjectFactory.GetActivity(), new AndroidAdVolumeRewardCallback(onRewardCallback)); 
                }
                catch
                {

                }
            });
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", showAdVolumeRunnable);

        }
        public override void ExitAdVolumeMode()
        {
            AndroidJavaRunnable exitAdVolumeModeRunnable = new AndroidJavaRunnable(() =>
            {
                try
                {
                    LGFloatBallUtils.CallStatic("exitAdVolumeMode"); 
                }
                catch
                {

                }
            });
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", exitAdVolumeModeRunnable);
        }
        public override void CreateBall()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                try
                {
                    // The Java return value only lands in a local, so the created ball object is
                    // not handed back to the caller.
                    AndroidJavaObject ret = LGFloatBallUtils.CallStatic<AndroidJavaObject>("createBall", LGAndroidCoreObjectFactory.GetActivity());
                }
                catch
                {

                }
            });
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        public override void CreateBall(int x, int y)
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                try
                {
                    // x and y are captured by the closure and passed to Java as ints together with
                    // the activity.
                    AndroidJavaObject ret = LGFloatBallUtils.CallStatic<AndroidJavaObject>("createBall", LGAndroidCoreObjectFactory.GetActivity(), x, y);
                }
                catch
                {

                }
            });
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        public override void Dispose()
        {
            
        }
    }
}
