/*
 * Writes SDK messages to the Unity console with the "LGSDK" tag and a space in front; D logs as
 * info and E logs as an error.
 */
using UnityEngine;

namespace FenvaDex.Union
{
    /// <summary>
    /// SDK 日志
    /// </summary>
    public static class Log
    {
        private const string TAG = "LGSDK";

        public static void D(string msg)
        {
            Debug.Log(TAG + " " + msg);
        }

        public static void E(string msg)
        {
            Debug.LogError(TAG + " " + msg);
        }
    }
}
