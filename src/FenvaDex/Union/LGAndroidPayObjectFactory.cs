#if UNITY_ANDROID
using UnityEngine;

namespace FenvaDex.Union
{
    /// <summary> [Android] 接入支付的 JavaObject 工厂类。会承载一些 Java 侧抽取的属性 </summary>
    public class LGAndroidPayObjectFactory
    {
        public const string Interface_Pay_Callback = "com.ss.union.game.sdk.pay.callback.LGPayCallback";
        public const string Interface_Pay_Support_Callback = "com.ss.union.game.sdk.pay.callback.LGPaySupportCallback";

        public static readonly AndroidJavaObject LG_SDK_PAY_SERVICE = new AndroidJavaClass("com.ss.union.game.sdk.pay.LGPayManager").CallStatic<AndroidJavaObject>("getPayService");
    }
}
#endif
