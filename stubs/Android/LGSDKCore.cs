// Stands in for the Java side of the Android SDK: the core entry (LGSDKCore) and the services it hands out
// (debug, value-added, real-name and anti-addiction).
using System.Collections.Generic;
using UnityEngine;
using com.unity3d.player;

namespace com.ss.union.game.sdk.core
{
    public static class LGSDKCore
    {
        public static bool CrossPromotionShown;
        public static readonly List<string> Exceptions = new List<string>();
        public static int CrashCount;
        public static readonly Dictionary<string, string> ApmTags = new Dictionary<string, string>();

        private static readonly debug.DebugService debugService = new debug.DebugService();
        private static readonly valueAdded.AddedService addedService = new valueAdded.AddedService();
        private static readonly ad_mediation.LGMediationAdService mediationAdService = new ad_mediation.LGMediationAdService();
        private static readonly realName.RealNameManager realNameManager = new realName.RealNameManager();

        /// <summary>The SDK is up already, so the callback hears onInitSuccess at once.</summary>
        public static void addSdkInitCallback(AndroidJavaProxy callback)
        {
            callback.Invoke("onInitSuccess", new object[0]);
        }

        public static void showCrossPromotion(UnityPlayerActivity activity, int x, int y)
        {
            CrossPromotionShown = true;
        }

        public static void dismissCrossPromotion()
        {
            CrossPromotionShown = false;
        }

        public static void reportException(string type, string stackTrace)
        {
            Exceptions.Add(type + " " + stackTrace);
        }

        public static void triggerCrash()
        {
            CrashCount++;
        }

        public static void addApmTags(string key, string value)
        {
            ApmTags[key] = value;
        }

        public static debug.DebugService getDebugService() { return debugService; }
        public static valueAdded.AddedService getAddedService() { return addedService; }
        public static ad_mediation.LGMediationAdService getMediationAdService() { return mediationAdService; }
        public static realName.RealNameManager getRealNameManager() { return realNameManager; }
    }
}

namespace com.ss.union.game.sdk.core.debug
{
    public class DebugService
    {
        public const string Version = "stand-in-1.0";
        public static bool MusicPlaying;

        public void showSdkVersion() { Debug.Log("SDK version " + Version); }
        public string getSdkVersion() { return Version; }
        public void playBackgroundMusic() { MusicPlaying = true; }
        public void stopBackgroundMusic() { MusicPlaying = false; }
    }
}

namespace com.ss.union.game.sdk.core.valueAdded
{
    public class AddedService
    {
        /// <summary>verifySensitiveWords answers 2 (reject) for a text holding one of these, else 1 (pass).</summary>
        public static readonly string[] SensitiveWords = { "赌博", "毒品", "badword" };
        public static readonly List<string> BrowserUrls = new List<string>();
        public static AndroidJavaProxy DeeplinkCallback;

        public int verifySensitiveWords(string text)
        {
            foreach (string word in SensitiveWords)
            {
                if (text.Contains(word)) return 2;
            }
            return 1;
        }

        public void startBrowser(string url) { BrowserUrls.Add(url); }
        public void registerDeeplinkInnerCallback(AndroidJavaProxy callback) { DeeplinkCallback = callback; }

        /// <summary>For tests: the SDK receives a deep link from inside the app.</summary>
        public static void DeliverDeepLink(string link)
        {
            DeeplinkCallback.Invoke("deeplinkFromInner", new object[] { link });
        }
    }
}

namespace com.ss.union.game.sdk.core.realName
{
    /// <summary>The device is not real-name verified.</summary>
    public class RealNameManager
    {
        public static AndroidJavaProxy AntiAddictionGlobalCallback;
        public static AndroidJavaProxy GlobalRealNameAuthCallback;

        public void setAntiAddictionGlobalCallback(AndroidJavaProxy callback) { AntiAddictionGlobalCallback = callback; }
        public void setGlobalRealNameAuthCallback(AndroidJavaProxy callback) { GlobalRealNameAuthCallback = callback; }

        public void checkDeviceRealName(AndroidJavaProxy callback)
        {
            callback.Invoke("onSuccess", new object[] { false, false });
        }

        public void realNameAuth(UnityPlayerActivity activity)
        {
            GlobalRealNameAuthCallback?.Invoke("onFail", new object[] { -1, "real-name verification is not available" });
        }

        /// <summary>For tests: the anti-addiction system steps in with an error code (-5001..-5005).</summary>
        public static void TriggerAntiAddiction(int errNo, bool exitApp, int canPlayTime)
        {
            AntiAddictionGlobalCallback.Invoke("onTriggerAntiAddiction", new object[] { new antiAddiction.AntiAddictionResult(errNo, exitApp, canPlayTime) });
        }
    }
}

namespace com.ss.union.game.sdk.core.antiAddiction
{
    public class AntiAddictionResult
    {
        private readonly int errNo;
        public bool exitApp;
        public int canPlayTime;

        public AntiAddictionResult(int errNo, bool exitApp, int canPlayTime)
        {
            this.errNo = errNo;
            this.exitApp = exitApp;
            this.canPlayTime = canPlayTime;
        }

        public int getErrNo() { return errNo; }
        public string getErrMsg() { return "anti-addiction " + errNo; }
    }
}
