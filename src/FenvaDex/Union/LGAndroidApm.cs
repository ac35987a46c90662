using UnityEngine;

namespace FenvaDex.Union
{
    public class LGAndroidApm : LGAbsApm
    {
        /// <summary>
        /// calls reportException("unityCrashType", stackTrace) of java.
        /// reports the stack trace as an exception.
        /// </summary>
        /// <param name="stackTrace">stackTrace info as string.</param>
        public override void ReportException(string stackTrace)
        {
            // The Java call is posted to the Android UI thread; any exception from it is swallowed
            // so a failed report cannot raise a second error.
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                try
                {
                    LGAndroidCoreObjectFactory.LGSDKCore.CallStatic("reportException", "unityCrashType", stackTrace);
                }
                catch
                {
                }
            });
            // Returns before the report is sent, so a crash that kills the process right after may
            // lose it.
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        /// <summary>
        /// calls triggerCrash() of java.
        /// triggers a crash.
        /// </summary>
        public override void TriggerCrash()
        {
            // Unlike ReportException, this runnable has no try/catch, so a Java-side failure
            // surfaces on the UI thread.
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                LGAndroidCoreObjectFactory.LGSDKCore.CallStatic("triggerCrash");
            });
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        /// <summary>
        /// calls addApmTags() of java.
        /// adds custom key-value for next crash report.
        /// </summary>
        public override void AddApmTags(string key, string value)
        {
            // The key and value are captured by the closure and passed as they are, null included.
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                LGAndroidCoreObjectFactory.LGSDKCore.CallStatic("addApmTags", key, value);
            });
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        /// <summary>
        /// Holds no Java objects or callbacks of its own, so there is nothing to release.
        /// </summary>
        public override void Dispose()
        {
        }
    }
}
