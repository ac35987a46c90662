/*
 * Reports game events to a Java helper through static JNI calls, one Java method per C# method
 * with the same name in lowerCamelCase. Arguments go into an object array in the order of the C#
 * parameters. The Java signatures must therefore take the same types in the same order, with
 * strings, ints and bools mapped to their Java equivalents. Every call runs synchronously on the
 * calling thread with no catch, so a Java exception reaches the caller.
 */
using UnityEngine;
namespace FenvaDex.Union
{
    public class LGAndroidGameReport : LGAbsGameReport
    {
        /// <summary>
        /// Created once by the static initializer; methods are reached through CallStatic, which
        /// resolves them on this object's Java class, so the helper's reporting methods must be
        /// static.
        /// </summary>
        private static AndroidJavaObject instance = new AndroidJavaObject("com.fenvadex.applog.game.GameReportHelper");
        public override void OnEventRegister(string method, bool isSuccess)
        {
            instance.CallStatic("onEventRegister", new object[] { method, isSuccess });
        }

        public override void OnEventLogin(string method, bool isSuccess)
        {
            instance.CallStatic("onEventLogin", new object[] { method, isSuccess });
        }

        public override void OnEventPurchase(string contentType, string contentName, string contentId, int contentNumber, string paymentChannel, string currency, bool isSuccess, int currencyAmount)
        {
            // Eight arguments; contentNumber and currencyAmount are passed as Java ints, so values
            // beyond int range cannot be sent.
            instance.CallStatic("onEventPurchase", new object[] { contentType, contentName, contentId, contentNumber, paymentChannel, currency, isSuccess, currencyAmount });
        }

        public override void OnEventAccessAccount(string accountType, bool isSuccess)
        {
            instance.CallStatic("onEventAccessAccount", new object[] { accountType, isSuccess });
        }

        public override void OnEventQuest(string questId, string questType, string questName, int questNo, bool isSuccess, string description)
        {
            instance.CallStatic("onEventQuest", new object[] { questId, questType, questName, questNo, isSuccess, description });
        }

        public override void OnEventUpdateLevel(int level)
        {
            instance.CallStatic("onEventUpdateLevel", new object[] { level });
        }

        public override void OnEventCreateGameRole(string gameRoleId)
        {
            instance.CallStatic("onEventCreateGameRole", new object[] { gameRoleId });
        }

        public override void OnEventCheckOut(string contentType, string contentName, string contentId, int contentNumber, bool isVirtualCurrency, string virtualCurrency, string currency, bool isSuccess, int currencyAmount)
        {
            // Nine arguments, with isVirtualCurrency placed before virtualCurrency; this order
            // must match the Java signature exactly, or the method lookup fails.
            instance.CallStatic("onEventCheckOut", new object[] { contentType, contentName, contentId, contentNumber, isVirtualCurrency, virtualCurrency, currency, isSuccess, currencyAmount });
        }

        public override void OnEventAddToFavorite(string contentType, string contentName, string contentId, int contentNumber, bool isSuccess)
        {
            instance.CallStatic("onEventAddToFavorite", new object[] { contentType, contentName, contentId, contentNumber, isSuccess });
        }

        public override void OnEventAccessPaymentChannel(string paymentChannel, bool isSuccess)
        {
            instance.CallStatic("onEventAccessPaymentChannel", new object[] { paymentChannel, isSuccess });
        }
        public override void OnEventAddCart(string contentType, string contentName, string contentId, int contentNumber, bool isSuccess)
        {
            instance.CallStatic("onEventAddCart", new object[] { contentType, contentName, contentId, contentNumber, isSuccess });
        }

        public override void OnEventViewContent(string contentType, string contentName, string contentId)
        {
            instance.CallStatic("onEventViewContent", new object[] { contentType, contentName, contentId });
        }
        public override void Dispose()
        {

        }
    }
}
