/*
 * Wraps the Java real-name manager for device real-name checks, the real-name auth screen and the
 * global callbacks. The manager object is fetched once from LGSDKCore when the class initializes
 * and is then reused. Results of a single check arrive through LGRealNameCallback.
 * InitGlobalCallback installs one global real-name proxy and one anti-addiction proxy, and these
 * forward to the static handlers on LGAbsRealName. Every proxy posts its handler call through
 * UnityDispatcher, so handlers run on the Unity main thread instead of the Java callback thread.
 */
using System;
using UnityEngine;

namespace FenvaDex.Union
{
    public  class LGAndroidRealName : LGAbsRealName
    {
        /// <summary>
        /// Per-request proxy; both actions default to null, and a null action makes its outcome a
        /// no-op.
        /// </summary>
        private class LGRealNameCallback : AndroidJavaProxy
        {
            private Action<bool,bool> _onSuccess;
            private Action<int,string> _onFail;
            public LGRealNameCallback(Action<bool,bool> onSuccess = null,Action<int,string> onFail = null) : base("com.ss.union.game.sdk.core.realName.callback.LGRealNameCallback")
            {
                _onSuccess = onSuccess;
                _onFail = onFail;
            }

            public void onSuccess(bool isRealNameValid,bool isAdult)
            {
                if(_onSuccess!=null)
                {
                    // Both flags are passed through unchanged, unlike the global proxy below,
                    // which keeps only isAdult.
                    UnityDispatcher.PostTask(()=>{
                        _onSuccess(isRealNameValid,isAdult);
                    });
                }
            }
            public void onFail(int errorCode, string errorMsg)
            {
                if(_onFail!=null)
                {
                    UnityDispatcher.PostTask(()=>{
                        _onFail(errorCode,errorMsg);
                    });
                }
            }
        }
        private sealed class AntiAddictionGlobalCallback : AndroidJavaProxy
        {
            public AntiAddictionGlobalCallback() : base("com.ss.union.game.sdk.core.antiAddiction.callback.LGAntiAddictionGlobalCallback")
            {

            }
            public void onTriggerAntiAddiction(AndroidJavaObject authGlobalResult)
            {
                // Nothing is read from the Java result unless a global anti-addiction handler is
                // set.
                if(LGAbsRealName.GlobalAntiAddictionCallback!=null)
                {
                    int errorCode = authGlobalResult.Call<int>("getErrNo");
                    authGlobalResult.Call<string>("getErrMsg");
                    bool exitApp = authGlobalResult.Get<bool>("exitApp");
                    int canPlayTime = authGlobalResult.Get<int>("canPlayTime");
                    var antiAddictionResult = new LGAntiAddictionResult();
                    // Each code from -5001 to -5005 selects one limit type, so -5003 gives
                    // GuestRecreate; any other code leaves LimitType at its default.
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
                    // The result is fully built on the Java thread, and only the handler call is
                    // posted to the main thread.
                    UnityDispatcher.PostTask(()=>{
                        LGAbsRealName.GlobalAntiAddictionCallback(antiAddictionResult);
                    });
                }
            }
        }

        private sealed class LGRealNameGlobalCallback : AndroidJavaProxy
        {
            public LGRealNameGlobalCallback() : base("com.ss.union.game.sdk.core.realName.callback.LGRealNameCallback")
            {
            }
            public void onSuccess(bool isRealNameValid, bool isAdult)
            {
                if (LGAbsRealName.GlobalRealNameSuccessCallback != null)
                {
                    UnityDispatcher.PostTask(()=>{
                        // Only isAdult reaches the global handler; isRealNameValid is not
                        // forwarded.
                        LGAbsRealName.GlobalRealNameSuccessCallback(isAdult);
                    });
                }
            }

            public void onFail(int errorCode, string errorMsg)
            {
                if (LGAbsRealName.GlobalRealNameFailCallback != null)
                {
                    UnityDispatcher.PostTask(()=>{
                        LGAbsRealName.GlobalRealNameFailCallback(errorCode, errorMsg);
                    });
                }
            }
        }

        /// <summary>
        /// The static initializer fetches the manager once, on first use of this class, for example
        /// from InitGlobalCallback after SDK init; every later call shares it.
        /// </summary>
        private static AndroidJavaObject RealNameManager = LGAndroidCoreObjectFactory.LGSDKCore.CallStatic<AndroidJavaObject>("getRealNameManager");

        /// <summary>
        /// Called from the init-success proxy in LGAndroidCoreBase; each call hands Java newly
        /// created proxy objects.
        /// </summary>
        public static void InitGlobalCallback()
        {
            RealNameManager.Call("setAntiAddictionGlobalCallback",new AntiAddictionGlobalCallback());
            RealNameManager.Call("setGlobalRealNameAuthCallback",new LGRealNameGlobalCallback());
        }
        public override void CheckDeviceRealName(System.Action<bool, bool> onSuccess = null, System.Action<int, string> onFail = null)
        {
            // Each call gets a new proxy, so overlapping checks keep their own success and failure
            // actions.
            RealNameManager.Call("checkDeviceRealName", new LGRealNameCallback(onSuccess,onFail));
        }

        public override void RealNameAuth()
        {
            // Passes only the cached activity; no callback object is handed over in this call.
            RealNameManager.Call("realNameAuth", LGAndroidCoreObjectFactory.GetActivity());
        }
        public override void Dispose()
        {
            
        }
    }
}
