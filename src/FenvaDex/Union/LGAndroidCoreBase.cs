/*
 * Connects the core SDK's Android entry points to Unity through JNI. Java-side callbacks are
 * AndroidJavaProxy subclasses that implement the named Java interfaces. Java invokes their methods
 * by name, so each method name and parameter list must match the interface. Init registers an init
 * proxy that, on success, gathers device identifiers from LGAppLogService and posts the user
 * callback to the Unity main thread through UnityDispatcher. It then installs the global real-name
 * and anti-addiction callbacks through LGAndroidRealName. The remaining members forward straight
 * to LGSDKCore or to the added-value service that LGAndroidCoreObjectFactory returns.
 */
using System;
using UnityEngine;
namespace FenvaDex.Union
{
    public class LGAndroidCoreBase : LGAbsCoreBase
    {
        /// <summary>
        /// Proxy for the deep-link interface: Java calls deeplinkFromInner with the message, and
        /// the stored action is posted to the Unity main thread instead of running on the Java
        /// thread.
        /// </summary>
        private sealed class DeepLinkInnerCallback : AndroidJavaProxy
        {
            private Action<string> deeplinkFromInnerCallback;
            public DeepLinkInnerCallback(Action<string> deeplinkFromInnerCallback) : base("com.ss.union.game.sdk.core.valueAdded.callback.IDeeplinkInnerCallback")
            {
                this.deeplinkFromInnerCallback = deeplinkFromInnerCallback;
            }

            public void deeplinkFromInner(string message)
            {
                // If the action was null at registration, every incoming deep link is ignored.
                if (deeplinkFromInnerCallback != null)
                {
                    UnityDispatcher.PostTask( () =>
                    {
                        deeplinkFromInnerCallback(message);
                    });
                }
            }
        }

        private sealed class SDKInitCallback : AndroidJavaProxy
        {
            private Action<LGInitSuccessInfo> _initCallback;
            public SDKInitCallback(Action<LGInitSuccessInfo> initCallback) : base("com.ss.union.game.sdk.core.init.callback.LGSdkInitCallback")
            {
                _initCallback = initCallback;
            }
            /// <summary>
            /// Java calls this on a thread other than Unity's, so the init callback is posted to
            /// the Unity main thread.
            /// </summary>
            public void onInitSuccess()
            {
                if (_initCallback != null)
                {
                    // The identifiers are read synchronously here, on the thread Java calls from,
                    // before posting, so the posted closure receives values that are already
                    // filled in.
                    var info = new LGInitSuccessInfo();
                    info.DeviceID = LGAppLogService.Instance.GetDid();
                    info.InstallID = LGAppLogService.Instance.GetIid();
                    info.SsID = LGAppLogService.Instance.GetSsid();
                    info.UserUniqueID = LGAppLogService.Instance.GetUserUniqueID();
                    UnityDispatcher.PostTask(() => { _initCallback(info); });
                }
                // Runs whether or not an init callback was given, so calling Init with null still
                // installs the global real-name and anti-addiction callbacks.
                LGAndroidRealName.InitGlobalCallback();
            }
        }
        /// <summary>
        /// Proxy for the global anti-addiction interface: it reads the error number, exitApp and
        /// canPlayTime from the Java result and passes an LGAntiAddictionResult to
        /// LGAbsRealName.GlobalAntiAddictionCallback on the thread Java calls it on.
        /// </summary>
        private sealed class AntiAddictionGlobalCallback : AndroidJavaProxy
        {
            public AntiAddictionGlobalCallback() : base("com.ss.union.game.sdk.core.antiAddiction.callback.LGAntiAddictionGlobalCallback")
            {

            }
            public void onTriggerAntiAddiction(AndroidJavaObject authGlobalResult)
            {
                if(LGAbsRealName.GlobalAntiAddictionCallback!=null)
                {
                    int errorCode = authGlobalResult.Call<int>("getErrNo");
                    authGlobalResult.Call<string>("getErrMsg");
                    bool exitApp = authGlobalResult.Get<bool>("exitApp");
                    int canPlayTime = authGlobalResult.Get<int>("canPlayTime");

                    var antiAddictionResult = new LGAntiAddictionResult();
                    // Each code from -5001 to -5005 selects one limit type; any other code leaves
                    // LimitType at its default value.
                    switch(errorCode)
                    {
                        case -5001:
                            antiAddictionResult.LimitType = LGAntiAddictionLimitType.TeenagerOnlineTimeLimit;
                            break;
                        case -5002:
                            antiAddictionResult.LimitType = LGAntiAddictionLimitType.TeenagerInLimitDuration;
                            break;
                        case -5003:
                            antiAddictionResult.LimitType = LGAntiAddictionLimitType.GuestRecreate;
                            break;
                        case -5004:
                            antiAddictionResult.LimitType = LGAntiAddictionLimitType.GuestExperienceTimeLimit;
                            break;
                        case -5005:
                            antiAddictionResult.LimitType = LGAntiAddictionLimitType.PreReminder;
                            break;
                    }
                    antiAddictionResult.CanPlayTime = canPlayTime;
                    antiAddictionResult.Android_ExitApp = exitApp;
                    LGAbsRealName.GlobalAntiAddictionCallback(antiAddictionResult);
                }
            }
        }

        private sealed class LGRealNameGlobalCallback : AndroidJavaProxy
        {
            public LGRealNameGlobalCallback() : base("com.ss.union.game.sdk.core.realName.callback.LGRealNameCallback")
            {
            }
            /// <summary>
            /// Only isAdult is passed to the global success handler; isRealNameValid is not
            /// forwarded.
            /// </summary>
            public void onSuccess(bool isRealNameValid, bool isAdult)
            {
                if (LGAbsRealName.GlobalRealNameSuccessCallback != null)
                {
                    LGAbsRealName.GlobalRealNameSuccessCallback(isAdult);
                }
            }

            public void onFail(int errorCode, string errorMsg)
            {
                if (LGAbsRealName.GlobalRealNameFailCallback != null)
                {
                    LGAbsRealName.GlobalRealNameFailCallback(errorCode, errorMsg);
                }
            }
        }

        public override void Init(Action<LGInitSuccessInfo> initCallback)
        {
            // Java keeps the proxy and calls onInitSuccess later, so the user's callback runs
            // asynchronously on the Unity main thread, not inside this call.
            LGAndroidCoreObjectFactory.LGSDKCore.CallStatic("addSdkInitCallback", new SDKInitCallback(initCallback));
        }

        public override void ShowCrossPromotion(int x, int y)
        {
            // Passes the cached activity and the x, y position as Java ints straight to the static
            // Java method.
            LGAndroidCoreObjectFactory.LGSDKCore.CallStatic("showCrossPromotion", LGAndroidCoreObjectFactory.GetActivity(), x, y);
        }

        public override void DismissCrossPromotion()
        {
            LGAndroidCoreObjectFactory.LGSDKCore.CallStatic("dismissCrossPromotion");
        }

        public override void VerifySensitiveWords(string sensitiveWords, Action<SensitiveWordsEnum> verifyResult)
        {
            // With no callback, the Java check is skipped entirely, since its result would have
            // nowhere to go.
            if (verifyResult == null)
            {
                return;
            }
            // Synchronous JNI call whose int result picks the enum: 1 gives PASS, 2 gives REJIECT,
            // 3 gives UNKNOW; any other value, such as 0, means verifyResult is not called at all.
            var result = LGAndroidCoreObjectFactory.GetAddedService().Call<int>("verifySensitiveWords", sensitiveWords);
            switch (result)
            {
                case 1:
                    verifyResult(SensitiveWordsEnum.PASS);
                    break;
                case 2:
                    verifyResult(SensitiveWordsEnum.REJIECT);
                    break;
                case 3:
                    verifyResult(SensitiveWordsEnum.UNKNOW);
                    break;
                default:
                    break;
            }
        }

        public override void Android_StartBrowser(string url)
        {
            LGAndroidCoreObjectFactory.GetAddedService().Call("startBrowser", url);
        }
        public override void Android_RegisterDeepLinkInnerCallBack(Action<string> deeplinkFromInnerCallback)
        {
            // Each registration creates a new proxy; deep links then reach the action through
            // DeepLinkInnerCallback's post to the main thread.
            LGAndroidCoreObjectFactory.GetAddedService().Call("registerDeeplinkInnerCallback", new DeepLinkInnerCallback(deeplinkFromInnerCallback));
        }
        public override void Dispose()
        {

        }
    }
}
