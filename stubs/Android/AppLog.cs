// Stands in for the Java side of the Android SDK: analytics (AppLog, AppLogManager, AppLogHeaderHelper)
// and game event reports (GameReportHelper).
using System;
using System.Collections.Generic;
using java.util;
using org.json;

namespace com.fenvadex.applog
{
    public static class AppLog
    {
        private static readonly string did = NewId(), iid = NewId(), ssid = NewId(), udid = NewId(), clientUdid = NewId(), openUdid = NewId();
        private static string userUniqueId;
        public static HashMap HeaderInfo;
        public static int FlushCount;

        private static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Only counts calls in this stub, for tests to read from FlushCount; no recorded events
        /// are sent anywhere, whereas the real SDK's flush uploads its pending events.
        /// </summary>
        public static void flush() { FlushCount++; }
        public static void setUserUniqueID(string id) { userUniqueId = id; }
        public static void setHeaderInfo(HashMap custom) { HeaderInfo = custom; }

        /// <summary>No experiment runs here, so every key answers the default.</summary>
        public static JSONObject getAbConfig(string key, JSONObject defaultValue) { return defaultValue; }

        public static string getDid() { return did; }
        public static string getUdid() { return udid; }
        public static string getIid() { return iid; }
        public static string getSsid() { return ssid; }
        public static string getUserUniqueID() { return userUniqueId; }
        public static string getClientUdid() { return clientUdid; }
        public static string getOpenUdid() { return openUdid; }
    }
}

namespace com.fenvadex.applog.game
{
    public class GameReportHelper
    {
        /// <summary>Each event as "name arg1 arg2 ...".</summary>
        public static readonly List<string> Events = new List<string>();

        private static void Keep(string name, params object[] args)
        {
            Events.Add(name + " " + string.Join(" ", args));
        }

        public static void onEventRegister(string method, bool isSuccess) { Keep("onEventRegister", method, isSuccess); }
        public static void onEventLogin(string method, bool isSuccess) { Keep("onEventLogin", method, isSuccess); }
        public static void onEventPurchase(string contentType, string contentName, string contentId, int contentNumber, string paymentChannel, string currency, bool isSuccess, int currencyAmount)
        {
            Keep("onEventPurchase", contentType, contentName, contentId, contentNumber, paymentChannel, currency, isSuccess, currencyAmount);
        }
        public static void onEventAccessAccount(string accountType, bool isSuccess) { Keep("onEventAccessAccount", accountType, isSuccess); }
        public static void onEventQuest(string questId, string questType, string questName, int questNo, bool isSuccess, string description)
        {
            Keep("onEventQuest", questId, questType, questName, questNo, isSuccess, description);
        }
        public static void onEventUpdateLevel(int level) { Keep("onEventUpdateLevel", level); }
        public static void onEventCreateGameRole(string gameRoleId) { Keep("onEventCreateGameRole", gameRoleId); }
        public static void onEventCheckOut(string contentType, string contentName, string contentId, int contentNumber, bool isVirtualCurrency, string virtualCurrency, string currency, bool isSuccess, int currencyAmount)
        {
            Keep("onEventCheckOut", contentType, contentName, contentId, contentNumber, isVirtualCurrency, virtualCurrency, currency, isSuccess, currencyAmount);
        }
        public static void onEventAddToFavorite(string contentType, string contentName, string contentId, int contentNumber, bool isSuccess)
        {
            Keep("onEventAddToFavorite", contentType, contentName, contentId, contentNumber, isSuccess);
        }
        public static void onEventAccessPaymentChannel(string paymentChannel, bool isSuccess) { Keep("onEventAccessPaymentChannel", paymentChannel, isSuccess); }
        public static void onEventAddCart(string contentType, string contentName, string contentId, int contentNumber, bool isSuccess)
        {
            Keep("onEventAddCart", contentType, contentName, contentId, contentNumber, isSuccess);
        }
        public static void onEventViewContent(string contentType, string contentName, string contentId) { Keep("onEventViewContent", contentType, contentName, contentId); }
    }
}

namespace com.ss.union.game.sdk.core.applog
{
    public class AppLogManager
    {
        private static readonly AppLogManager instance = new AppLogManager();
        /// <summary>Each event as "label paramJson".</summary>
        public static readonly List<string> Events = new List<string>();

        public static AppLogManager getInstance() { return instance; }
        public void onEventV3(string label, string paramJson) { Events.Add(label + " " + paramJson); }
    }
}

namespace com.ss.union.game.sdk.core.applog.header
{
    public static class AppLogHeaderHelper
    {
        /// <summary>The header fields as set; the named setters keep their value under the setter's field name.</summary>
        public static readonly Dictionary<string, string> Headers = new Dictionary<string, string>();

        public static void setCommonHeader(string key, string value) { Headers[key] = value; }
        public static void removeCommonHeader(string key) { Headers.Remove(key); }
        public static void setChannel(string value) { Headers["channel"] = value; }
        public static void setZoneID(string value) { Headers["zone_id"] = value; }
        public static void setServerID(string value) { Headers["server_id"] = value; }
        public static void setSdkOpenId(string value) { Headers["sdk_open_id"] = value; }
        public static void setUserType(string value) { Headers["user_type"] = value; }
        public static void setRoleID(string value) { Headers["role_id"] = value; }
        public static void setUserLevel(string value) { Headers["user_level"] = value; }
    }
}
