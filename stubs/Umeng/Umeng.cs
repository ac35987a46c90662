// Stands in for the Umeng analytics SDK for Unity (Umeng.Analytics and Umeng.GA): each call is logged and kept.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        /// <summary>Each call as "Method arg1 arg2".</summary>
        public static readonly List<string> Calls = new List<string>();

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Keep(Calls, "StartWithAppKeyAndChannelId " + appKey + " " + channelId);
        }

        public static void Event(string eventId)
        {
            Keep(Calls, "Event " + eventId);
        }

        internal static void Keep(List<string> calls, string call)
        {
            Debug.Log("Umeng " + call);
            calls.Add(call);
        }
    }

    public static class GA
    {
        /// <summary>Each call as "Method arg".</summary>
        public static readonly List<string> Calls = new List<string>();

        public static void StartLevel(string level)
        {
            Analytics.Keep(Calls, "StartLevel " + level);
        }

        public static void FinishLevel(string level)
        {
            Analytics.Keep(Calls, "FinishLevel " + level);
        }

        public static void FailLevel(string level)
        {
            Analytics.Keep(Calls, "FailLevel " + level);
        }
    }
}
