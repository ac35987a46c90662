// Stands in for the Java side of the Android SDK: the floating service ball and its ad-volume mode.
using System.Collections.Generic;
using UnityEngine;
using com.unity3d.player;

namespace com.ss.union.game.sdk.core.vapp
{
    public static class LGFloatBallUtils
    {
        public static readonly List<Ball> Balls = new List<Ball>();
        public static bool InAdVolumeMode;

        public class Ball
        {
            public int x;
            public int y;
        }

        public static Ball createBall(UnityPlayerActivity activity)
        {
            Balls.Add(new Ball());
            return Balls[Balls.Count - 1];
        }

        public static Ball createBall(UnityPlayerActivity activity, int x, int y)
        {
            Balls.Add(new Ball { x = x, y = y });
            return Balls[Balls.Count - 1];
        }

        /// <summary>The ad volume is watched at once and rewards.</summary>
        public static void tryShowAdVolumeInRewardVideoScene(UnityPlayerActivity activity, AndroidJavaProxy callback)
        {
            InAdVolumeMode = true;
            callback.Invoke("onReward", new object[0]);
        }

        public static void exitAdVolumeMode()
        {
            InAdVolumeMode = false;
        }
    }
}
