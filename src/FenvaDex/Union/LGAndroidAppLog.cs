/*
 * Bridges the abstract app-log service to Java over JNI. Each call gets a fresh handle for the
 * app-log Java class from GetLogManager, so no handle is kept between calls. The setters that
 * change log state (flush, user ID, header info) wrap their Java call in an AndroidJavaRunnable
 * posted to the activity's UI thread. They drop any exception thrown there and return before the
 * Java call runs. The getters call Java synchronously on the calling thread and return its result,
 * and the common-header setters go straight to the header helper class that
 * LGAndroidCoreObjectFactory holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace FenvaDex.Union
{
    public class LGAndroidAppLog : LGAbsApplog
    {
        /// <summary>
        /// Builds a new handle on each call rather than caching one, so every caller works with its
        /// own reference to the class.
        /// </summary>
        private static AndroidJavaClass GetLogManager()
        {
            return new AndroidJavaClass("com.fenvadex.applog.AppLog");
        }
        public override void Android_Flush()
        {
            AndroidJavaClass logManager = GetLogManager();
            if (logManager == null)
            {
                return;
            }
            // The runnable captures logManager and runs later on the Android UI thread through
            // runOnUiThread; an exception from the Java flush is caught and dropped there, so the
            // caller never sees it.
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                try
                {
                    logManager.CallStatic("flush");
                }
                catch
                {
                }
            });
            // GetActivity caches the activity after its first use, so every post from this class
            // goes to the same activity object.
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }
        public override void SetUserUniqueID(string id)
        {
            AndroidJavaClass logManager = GetLogManager();
            if (logManager == null)
            {
                return;
            }
            // The closure captures id and hands it to Java only when the UI thread runs the
            // runnable, so this method returns before the ID is actually set.
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                try
                {
                    logManager.CallStatic("setUserUniqueID", id);
                }
                catch
                {
                }
            });
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }
        public override void SetHeaderInfo(Dictionary<string, object> custom)
        {
            AndroidJavaClass logManager = GetLogManager();
            // A null dictionary returns without touching Java; an empty one still posts a call
            // with an empty map.
            if (logManager == null || custom == null)
            {
                return;
            }
            // The HashMap is filled on the calling thread before posting, so only setHeaderInfo
            // itself runs on the UI thread, and later changes to custom do not reach the map.
            var map = new AndroidJavaObject("java.util.HashMap");
            foreach (var item in custom)
            {
                // Keys from a Dictionary are distinct and the map starts empty, so each put sees a
                // new key and its returned previous value is null.
                map.Call<string>("put", item.Key, item.Value);
            }
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                try
                {
                    logManager.CallStatic("setHeaderInfo", map);
                }
                catch
                {
                }
            });
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }
        public override string GetAbConfig(string key, string defaultValue)
        {
            AndroidJavaClass logManager = GetLogManager();
            if (logManager == null)
            {
                return string.Empty;
            }
            // defaultConfig stays null when defaultValue is null or fails to parse as JSON; a
            // parse failure is only logged, and getAbConfig still runs with a null default.
            AndroidJavaObject defaultConfig = null;
            try
            {
                if (defaultValue != null)
                {
                    // The JSONObject constructor parses the text, so a defaultValue of {"a":1}
                    // becomes a Java JSON object holding key a with value 1.
                    defaultConfig = new AndroidJavaObject("org.json.JSONObject", defaultValue);
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
            // Runs synchronously on the calling thread, unlike the posted setters above, and is
            // not wrapped in a catch.
            AndroidJavaObject ret = logManager.CallStatic<AndroidJavaObject>("getAbConfig", key, defaultConfig);
            if (ret != null)
            {
                // The caller gets the Java object's toString text, not the object itself; a null
                // Java result falls through to string.Empty.
                return ret.Call<string>("toString");
            }
            return string.Empty;
        }
        public override void OnEventV3(string label, string paramJson)
        {
            // Unlike the other members, this one targets the app-log manager in the core SDK
            // package and calls onEventV3 on its getInstance singleton, synchronously and with no
            // catch, so a Java exception reaches the caller.
            AndroidJavaClass logManager = new AndroidJavaClass("com.ss.union.game.sdk.core.applog.AppLogManager");
            logManager.CallStatic<AndroidJavaObject>("getInstance").Call("onEventV3", label, paramJson);
        }
        public override string GetDid()
        {
            AndroidJavaClass logManager = GetLogManager();
            if (logManager == null)
            {
                return string.Empty;
            }
            // Synchronous call on the calling thread; the string.Empty fallback applies only to
            // the handle check above, not to the value Java returns.
            return logManager.CallStatic<string>("getDid");
        }
        public override string GetUdid()
        {
            AndroidJavaClass logManager = GetLogManager();
            if (logManager == null)
            {
                return string.Empty;
            }
            return logManager.CallStatic<string>("getUdid");
        }
        public override string GetIid()
        {
            AndroidJavaClass logManager = GetLogManager();
            if (logManager == null)
            {
                return string.Empty;
            }
            return logManager.CallStatic<string>("getIid");
        }
        public override string GetSsid()
        {
            AndroidJavaClass logManager = GetLogManager();
            if (logManager == null)
            {
                return string.Empty;
            }
            return logManager.CallStatic<string>("getSsid");
        }
        public override string GetUserUniqueID()
        {
            AndroidJavaClass logManager = GetLogManager();
            if (logManager == null)
            {
                return string.Empty;
            }
            return logManager.CallStatic<string>("getUserUniqueID");
        }
        public override string GetClientUdid()
        {
            AndroidJavaClass logManager = GetLogManager();
            if (logManager == null)
            {
                return string.Empty;
            }
            return logManager.CallStatic<string>("getClientUdid");
        }
        public override string GetOpenUdid()
        {
            AndroidJavaClass logManager = GetLogManager();
            if (logManager == null)
            {
                return string.Empty;
            }
            return logManager.CallStatic<string>("getOpenUdid");
        }
        public override void SetCommonHeader(string key, string value)
        {
            // These header setters all call static methods on the shared header helper class from
            // LGAndroidCoreObjectFactory, synchronously on the calling thread and with no catch.
            LGAndroidCoreObjectFactory.LGLogHeaderManager.CallStatic("setCommonHeader", key, value);
        }
        public override void RemoveCommonHeader(string key)
        {
            LGAndroidCoreObjectFactory.LGLogHeaderManager.CallStatic("removeCommonHeader", key);
        }
        public override void SetChannel(string value)
        {
            LGAndroidCoreObjectFactory.LGLogHeaderManager.CallStatic("setChannel", value);
        }
        public override void SetZoneID(string value)
        {
            LGAndroidCoreObjectFactory.LGLogHeaderManager.CallStatic("setZoneID", value);
        }
        public override void SetServerID(string value)
        {
            LGAndroidCoreObjectFactory.LGLogHeaderManager.CallStatic("setServerID", value);
        }
        public override void SetSdkOpenId(string value)
        {
            LGAndroidCoreObjectFactory.LGLogHeaderManager.CallStatic("setSdkOpenId", value);
        }
        public override void SetUserType(string value)
        {
            LGAndroidCoreObjectFactory.LGLogHeaderManager.CallStatic("setUserType", value);
        }
        public override void SetRoleID(string value)
        {
            LGAndroidCoreObjectFactory.LGLogHeaderManager.CallStatic("setRoleID", value);
        }
        public override void SetUserLevel(string value)
        {
            LGAndroidCoreObjectFactory.LGLogHeaderManager.CallStatic("setUserLevel", value);
        }
        /// <summary>
        /// Nothing to release, since every Java handle in this class is local to a single call.
        /// </summary>
        public override void Dispose()
        {
            
        }
    }
}
