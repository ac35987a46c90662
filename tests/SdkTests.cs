/*
 * Exercises the FenvaDex.Union wrapper and the game's SDKManager against the Java-side classes
 * aliased above, checking both what each wrapper call passes down and what comes back. Each test
 * starts with Engine.Clear, drives the wrapper, then advances frames with TestGame.Frames, because
 * results reach the game's callbacks only on a later frame. Assertions made before that step prove
 * that nothing has arrived yet. Several Java-side classes keep static switches and counters that
 * outlive a test, so switches are reset in finally blocks and counters are compared with the value
 * read just before the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenvaDex.Union;
using SDK;
using Xunit;
using Engine = UnityEngine.Engine;
using JavaAds = com.ss.union.game.sdk.core.ad_mediation.LGMediationAdService;
using JavaAdded = com.ss.union.game.sdk.core.valueAdded.AddedService;
using JavaAppLog = com.fenvadex.applog.AppLog;
using JavaCore = com.ss.union.game.sdk.core.LGSDKCore;
using JavaDebug = com.ss.union.game.sdk.core.debug.DebugService;
using JavaFloatBall = com.ss.union.game.sdk.core.vapp.LGFloatBallUtils;
using JavaHeaders = com.ss.union.game.sdk.core.applog.header.AppLogHeaderHelper;
using JavaPay = com.ss.union.game.sdk.pay.LGPayManager;
using JavaRealName = com.ss.union.game.sdk.core.realName.RealNameManager;

namespace Tests
{
    /// <summary>
    /// The vendor SDK wrapper (FenvaDex.Union) and SDKManager as the game uses them, over the Java stand-ins.
    /// Callbacks come through UnityDispatcher, so they arrive on a later frame.
    /// </summary>
    public class SdkTests
    {
        /// <summary>
        /// Returns a list that the two SDKManager reward callbacks append to, so a test can read
        /// what was reported after it advances frames. Assigning with = replaces any callbacks an
        /// earlier test left on the same instance.
        /// </summary>
        private static List<string> WatchRewardVideo()
        {
            List<string> heard = new List<string>();
            SDKManager.Instance().OnRewardVideoComplete = () => heard.Add("complete");
            SDKManager.Instance().OnRewardVideoSkipped = () => heard.Add("skipped");
            TestGame.Frames(1); // the first Instance() inits the SDK; its success comes a frame later, as at the game's start
            return heard;
        }

        /// <summary>
        /// Init hands over DeviceID, InstallID and SsID equal to the AppLog getters, plus the user
        /// id set beforehand. Six anti-addiction codes raised on the Java side then come back in
        /// order through the global callback, one frame later.
        /// </summary>
        [Fact]
        public void Init_GivesIds_AndAntiAddictionCodesReachTheGlobalCallback()
        {
            Engine.Clear();
            // Set before Init; the last assertion in this block checks that the success info
            // carries "player-7".
            LGSDKCore.AppLogService.SetUserUniqueID("player-7");
            LGInitSuccessInfo info = null;
            LGSDKCore.Init(i => info = i);
            Assert.Null(info);
            TestGame.Frames(1);
            Assert.False(string.IsNullOrEmpty(info.DeviceID));
            Assert.Equal(LGSDKCore.AppLogService.GetDid(), info.DeviceID);
            Assert.Equal(LGSDKCore.AppLogService.GetIid(), info.InstallID);
            Assert.Equal(LGSDKCore.AppLogService.GetSsid(), info.SsID);
            Assert.Equal("player-7", info.UserUniqueID);

            List<LGAntiAddictionResult> results = new List<LGAntiAddictionResult>();
            LGAbsRealName.GlobalAntiAddictionCallback = r => results.Add(r);
            // The expected list below pairs these codes in order: -5001 TeenagerOnlineTimeLimit,
            // -5002 TeenagerInLimitDuration, -5003 GuestRecreate, -5004 GuestExperienceTimeLimit,
            // -5005 PreReminder, and -4000 None.
            int[] codes = { -5001, -5002, -5003, -5004, -5005, -4000 };
            for (int i = 0; i < codes.Length; i++)
            {
                // The other two fields vary so each result can be told apart: the exit-app flag is
                // true only for i = 0, and the playable time is 10 + i, e.g. 12 for the third
                // code.
                JavaRealName.TriggerAntiAddiction(codes[i], i == 0, 10 + i);
            }
            // Nothing is delivered until a frame passes, even though all six triggers have already
            // run.
            Assert.Empty(results);
            TestGame.Frames(1);
            Assert.Equal(new[] { LGAntiAddictionLimitType.TeenagerOnlineTimeLimit, LGAntiAddictionLimitType.TeenagerInLimitDuration,
                LGAntiAddictionLimitType.GuestRecreate, LGAntiAddictionLimitType.GuestExperienceTimeLimit,
                LGAntiAddictionLimitType.PreReminder, LGAntiAddictionLimitType.None }, results.Select(r => r.LimitType));
            Assert.Equal(new[] { 10, 11, 12, 13, 14, 15 }, results.Select(r => r.CanPlayTime));
            Assert.Equal(new[] { true, false, false, false, false, false }, results.Select(r => r.Android_ExitApp));
        }

        /// <summary>
        /// After the SDK init frame, one ShowRewardVideo yields exactly one "complete" within three
        /// frames, and nothing before the first of them.
        /// </summary>
        [Fact]
        public void RewardVideo_WatchedToTheEnd_Completes()
        {
            Engine.Clear();
            List<string> heard = WatchRewardVideo();
            SDKManager.Instance().ShowRewardVideo("reward-id");
            Assert.Empty(heard);
            TestGame.Frames(3);
            Assert.Equal(new[] { "complete" }, heard);
        }

        [Fact]
        public void RewardVideo_Skipped_IsReportedAsSkipped()
        {
            Engine.Clear();
            List<string> heard = WatchRewardVideo();
            // A static switch on the Java ad service. The finally resets it, so an exception while
            // showing cannot leave later tests with skipped videos.
            JavaAds.SkipVideos = true;
            try
            {
                SDKManager.Instance().ShowRewardVideo("reward-id");
                TestGame.Frames(3);
            }
            finally
            {
                JavaAds.SkipVideos = false;
            }
            Assert.Equal(new[] { "skipped" }, heard);
        }

        [Fact]
        public void RewardVideo_LoadError_ThenANewTryWorks()
        {
            Engine.Clear();
            List<string> heard = WatchRewardVideo();
            // While loading fails, neither reward callback fires. Clearing the switch and calling
            // again must then complete, so a failed load must not leave the manager refusing new
            // requests.
            JavaAds.LoadFails = true;
            try
            {
                SDKManager.Instance().ShowRewardVideo("reward-id");
                TestGame.Frames(3);
            }
            finally
            {
                JavaAds.LoadFails = false;
            }
            Assert.Empty(heard);
            SDKManager.Instance().ShowRewardVideo("reward-id");
            TestGame.Frames(3);
            Assert.Equal(new[] { "complete" }, heard);
        }

        [Fact]
        public void RewardVideo_SecondCallWhileLoading_IsIgnored()
        {
            Engine.Clear();
            List<string> heard = WatchRewardVideo();
            SDKManager.Instance().ShowRewardVideo("reward-id");
            // This call comes before the first has finished. Four frames give only one "complete",
            // and the later call adds exactly one more, so the overlapping call produced nothing.
            SDKManager.Instance().ShowRewardVideo("reward-id");
            TestGame.Frames(4);
            Assert.Equal(new[] { "complete" }, heard);
            SDKManager.Instance().ShowRewardVideo("reward-id");
            TestGame.Frames(3);
            Assert.Equal(new[] { "complete", "complete" }, heard);
        }

        [Fact]
        public void FullScreenVideo_LoadsShowsAndCloses_AndNoCodeIdIsAnError()
        {
            Engine.Clear();
            List<string> heard = new List<string>();
            LGAbsFullScreenVideoAd ad = LGSDKCore.MediationAdService.CreateFullScreenVideoAd();
            ad.OnLoadError = (code, message) => heard.Add("error");
            // Showing from inside the cached callback chains load, show, complete and close into
            // the two frames below, in that order.
            ad.OnFullScreenVideoAdCached = () => { heard.Add("cached"); ad.ShowFullScreenAd(); };
            ad.OnAdShow_Interaction = () => heard.Add("show");
            ad.OnVideoComplete_Interaction = () => heard.Add("complete");
            ad.OnAdClose_Interaction = () => heard.Add("close");
            ad.LoadFullScreenAd(new LGFullScreenVideoAdRequestParams { android_AdId = "full-id" });
            TestGame.Frames(2);
            Assert.Equal(new[] { "cached", "show", "complete", "close" }, heard);
            ad.Dispose();

            LGAbsFullScreenVideoAd empty = LGSDKCore.MediationAdService.CreateFullScreenVideoAd();
            empty.OnLoadError = (code, message) => heard.Add("error");
            // An empty android_AdId is reported through OnLoadError a frame later. Last is used
            // because heard still holds the first ad's four entries.
            empty.LoadFullScreenAd(new LGFullScreenVideoAdRequestParams { android_AdId = "" });
            TestGame.Frames(1);
            Assert.Equal("error", heard.Last());
        }

        [Fact]
        public void Banner_ShowsAfterLoad_AndRemoveCloses()
        {
            Engine.Clear();
            List<string> heard = new List<string>();
            LGAbsBannerAd banner = LGSDKCore.MediationAdService.CreateBannerAd();
            // The banner is shown from its loaded callback, so "show" follows "loaded" within the
            // two frames. refreshTime is passed, but nothing here waits for a refresh.
            banner.OnBannerAdLoaded = () => { heard.Add("loaded"); banner.ShowBannerAd(0, 100); };
            banner.OnAdShow_Interaction = () => heard.Add("show");
            banner.OnAdClosed_Interaction = (a, b) => heard.Add("closed");
            banner.LoadBannerAd(new LGBannerAdRequestParams { android_AdId = "banner-id", refreshTime = 30 });
            TestGame.Frames(2);
            Assert.Equal(new[] { "loaded", "show" }, heard);
            // Removing the banner reports a two-argument close a frame later; the test checks only
            // that it came.
            banner.RemoveBannerAd();
            TestGame.Frames(1);
            Assert.Equal("closed", heard.Last());
            banner.Dispose();
        }

        [Fact]
        public void Splash_ShowsThenDismisses()
        {
            Engine.Clear();
            List<string> heard = new List<string>();
            LGAbsSplashAd splash = LGSDKCore.MediationAdService.CreateSplashAd();
            // Shown from its loaded callback. The expected list has no "clicked" because nothing
            // here clicks, so OnDidClick_Interaction must stay silent.
            splash.OnSplashAdLoaded = () => { heard.Add("loaded"); splash.ShowSplashAd(); };
            splash.OnWillVisible_Interaction = () => heard.Add("visible");
            splash.OnDidClick_Interaction = () => heard.Add("clicked");
            splash.OnAdClose_Interaction = () => heard.Add("dismissed");
            splash.LoadSplashAd(new LGSplashAdRequestParams { android_AdId = "splash-id", defaultCodeId = "fallback", timeOut = 3000 });
            TestGame.Frames(2);
            Assert.Equal(new[] { "loaded", "visible", "dismissed" }, heard);
            splash.Dispose();
        }

        [Fact]
        public void RealName_DeviceNotVerified_AndAuthFailsThroughTheGlobalCallback()
        {
            Engine.Clear();
            // Init is given a null callback here. Both real-name answers arrive together one frame
            // later, in call order: the device is neither verified nor adult, and auth fails with
            // code -1.
            LGSDKCore.Init(null);
            List<string> heard = new List<string>();
            LGAbsRealName.GlobalRealNameFailCallback = (code, message) => heard.Add("fail " + code);
            LGSDKCore.RealNameService.CheckDeviceRealName((valid, adult) => heard.Add("checked " + valid + " " + adult));
            LGSDKCore.RealNameService.RealNameAuth();
            Assert.Empty(heard);
            TestGame.Frames(1);
            Assert.Equal(new[] { "checked False False", "fail -1" }, heard);
        }

        [Fact]
        public void Pay_OrderIsSigned_ButBillingAnswersUnpaid()
        {
            Engine.Clear();
            // The assertion below compares the whole returned string with what generateSign gives
            // for the same twelve values, passed in this field order.
            string order = LGSDKPay.PayService.GenerateOrderInfo(new LGOrderInfoForPay
            {
                open_id = "open-1", order_no = "N1", subject = "coins", total_amount = "600", notify_url = "notify",
                product_id = "p1", body = "600 coins", trade_time = 1700000000, valid_time = 900,
                custom_callback_info = "info", sign_type = "HMAC-SHA256", pay_key = "secret"
            });
            // The order and its signature are what the Java side's generateSign makes of the same fields.
            Assert.Equal(JavaPay.getPayService().generateSign("open-1", "N1", "coins", "600", "notify", "p1",
                "600 coins", 1700000000, 900, "info", "HMAC-SHA256", "secret"), order);

            List<string> heard = new List<string>();
            // A code of 0 counts as paid, so "paid False" means Pay answers with some other code.
            // QueryPaySupport answers that paying 600 is not supported. Both arrive after one
            // frame, in call order.
            LGAbsPay.PayResultCallback = (code, message) => heard.Add("paid " + (code == 0));
            LGAbsPay.QueryPaySupportCallback = (can, code, message) => heard.Add("supported " + can);
            LGSDKPay.PayService.Pay(order);
            LGSDKPay.PayService.QueryPaySupport(600);
            TestGame.Frames(1);
            Assert.Equal(new[] { "paid False", "supported False" }, heard);
        }

        [Fact]
        public void AppLog_KeepsIdsHeadersAndEvents()
        {
            Engine.Clear();
            LGAppLogService appLog = LGSDKCore.AppLogService;
            // AppLog calls reach the Java side synchronously; no frame is advanced anywhere in
            // this test.
            Assert.Equal(JavaAppLog.getDid(), appLog.GetDid());
            appLog.SetUserUniqueID("racer");
            Assert.Equal("racer", appLog.GetUserUniqueID());
            appLog.SetHeaderInfo(new Dictionary<string, object> { { "level", 3 } });
            Assert.Equal(3, JavaAppLog.HeaderInfo["level"]);
            appLog.OnEventV3("race_start", "{\"level\":3}");
            // Each event is recorded as its name, a space, then the params JSON.
            Assert.Contains("race_start {\"level\":3}", com.ss.union.game.sdk.core.applog.AppLogManager.Events);
            appLog.SetChannel("store");
            appLog.SetCommonHeader("skin", "ninja");
            // Setting then removing "skin" must leave no key, while the channel lands under
            // "channel" in the same header map.
            appLog.RemoveCommonHeader("skin");
            Assert.Equal("store", JavaHeaders.Headers["channel"]);
            Assert.False(JavaHeaders.Headers.ContainsKey("skin"));
            // FlushCount is static and keeps growing across tests, so the check expects one more
            // than the value read just before.
            int flushes = JavaAppLog.FlushCount;
            appLog.Android_Flush();
            Assert.Equal(flushes + 1, JavaAppLog.FlushCount);
        }

        [Fact]
        public void GameReport_SendsEventsWithTheirArguments()
        {
            Engine.Clear();
            // Arguments are recorded space-separated in call order, with the bool written as the
            // .NET text "True".
            LGSDKCore.GameReportService.OnEventPurchase("skin", "ninja", "s7", 1, "wechat", "CNY", true, 6);
            LGSDKCore.GameReportService.OnEventUpdateLevel(4);
            // Skip(Count - 2) keeps only the two newest entries, so any left by earlier calls do
            // not matter.
            Assert.Equal(new[] { "onEventPurchase skin ninja s7 1 wechat CNY True 6", "onEventUpdateLevel 4" },
                com.fenvadex.applog.game.GameReportHelper.Events.Skip(com.fenvadex.applog.game.GameReportHelper.Events.Count - 2));
        }

        [Fact]
        public void FloatBall_CreatedAndAdVolumeRewards()
        {
            Engine.Clear();
            // The y argument, 20, is what the Java side records for the newest ball.
            LGSDKCore.FloatBallService.CreateBall(10, 20);
            Assert.Equal(20, JavaFloatBall.Balls.Last().y);
            bool rewarded = false;
            // The reward arrives one frame later; ExitAdVolumeMode then clears the Java-side mode
            // flag at once.
            LGSDKCore.FloatBallService.TryShowAdVolumeInRewardVideoScene(() => rewarded = true);
            TestGame.Frames(1);
            Assert.True(rewarded);
            LGSDKCore.FloatBallService.ExitAdVolumeMode();
            Assert.False(JavaFloatBall.InAdVolumeMode);
        }

        [Fact]
        public void Debug_VersionAndBackgroundMusic()
        {
            Engine.Clear();
            Assert.Equal(JavaDebug.Version, LGSDKCore.DebugService.GetSDKVersion());
            LGSDKCore.DebugService.PlayBackgroundMusic();
            Assert.True(JavaDebug.MusicPlaying);
            LGSDKCore.DebugService.StopBackgroundMusic();
            Assert.False(JavaDebug.MusicPlaying);
        }

        [Fact]
        public void Apm_CrashTagsAndExceptionsReachTheSdk()
        {
            Engine.Clear();
            // Read first, because CrashCount keeps counting across tests.
            int crashes = JavaCore.CrashCount;
            LGSDKCore.AddApmTags("level", "5");
            LGSDKCore.TriggerCrash();
            // Called on the APM service singleton directly. The Java side records the trace
            // prefixed with "unityCrashType ".
            Singeton<LGApmService>.Instance.ReportException("at Race.Update()");
            Assert.Equal("5", JavaCore.ApmTags["level"]);
            Assert.Equal(crashes + 1, JavaCore.CrashCount);
            Assert.Equal("unityCrashType at Race.Update()", JavaCore.Exceptions.Last());
        }

        [Fact]
        public void CrossPromotion_ShownAndDismissed()
        {
            Engine.Clear();
            // The Java flag flips on each call, with no frame advanced.
            LGSDKCore.CoreBaseService.ShowCrossPromotion(40, 300);
            Assert.True(JavaCore.CrossPromotionShown);
            LGSDKCore.CoreBaseService.DismissCrossPromotion();
            Assert.False(JavaCore.CrossPromotionShown);
        }

        [Fact]
        public void SensitiveWords_PassOrReject()
        {
            Engine.Clear();
            List<SensitiveWordsEnum> results = new List<SensitiveWordsEnum>();
            // The callback runs before the call returns, since no frame passes before the
            // assertion. Prefixing the first listed word with "x" still yields REJIECT, so a
            // listed word inside longer text is caught.
            LGSDKCore.CoreBaseService.VerifySensitiveWords("Speedy", results.Add);
            LGSDKCore.CoreBaseService.VerifySensitiveWords("x" + JavaAdded.SensitiveWords[0], results.Add);
            Assert.Equal(new[] { SensitiveWordsEnum.PASS, SensitiveWordsEnum.REJIECT }, results);
        }

        [Fact]
        public void Browser_OpensTheUrl()
        {
            Engine.Clear();
            // The string is recorded by the Java side unchanged and at once.
            LGSDKCore.CoreBaseService.Android_StartBrowser("privacy-policy");
            Assert.Equal("privacy-policy", JavaAdded.BrowserUrls.Last());
        }

        [Fact]
        public void DeepLink_ReachesTheGameOnALaterFrame()
        {
            Engine.Clear();
            string link = null;
            LGSDKCore.CoreBaseService.Android_RegisterDeepLinkInnerCallBack(l => link = l);
            // Delivered from the Java side, the link waits for the next frame before reaching the
            // registered callback.
            JavaAdded.DeliverDeepLink("game://shop");
            Assert.Null(link);
            TestGame.Frames(1);
            Assert.Equal("game://shop", link);
        }
    }
}
