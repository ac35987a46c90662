// Stands in for the Java side of the Android SDK: Unity's player activity (com.unity3d.player).
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static readonly UnityPlayerActivity currentActivity = new UnityPlayerActivity();
    }

    public class UnityPlayerActivity
    {
        /// <summary>There is one thread here, so the UI thread runs the runnable at once.</summary>
        public void runOnUiThread(AndroidJavaRunnable action)
        {
            action();
        }
    }
}
