namespace FenvaDex.Union
{
    /// <summary>
    /// 防沉迷
    /// </summary>
    public class LGAntiAddictionResult
    {
        /// <summary>
        /// Read together with CanPlayTime; None means no limit was triggered.
        /// </summary>
        public LGAntiAddictionLimitType LimitType;
        /// <summary>
        /// 剩余游戏时长，单位分钟。
        /// </summary>
        public int CanPlayTime;
        /// <summary>
        /// 该字段仅在 Android 端生效。防沉迷时间到未成年人是否需要退出游戏。true：强制退出整个应用，游戏进程会自动销毁。false：不会销毁游戏进程。
        /// </summary>
        public bool Android_ExitApp;
    }
}
