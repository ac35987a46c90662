namespace FenvaDex.Union
{
    /// <summary>
    /// 调试
    /// </summary>
    public abstract class LGAbsDebug
    {
        /// <summary> 显示 SDK 版本 </summary>
        public abstract void ShowSdkVersion();

        /// <summary> 获取 SDK 版本 </summary>
        public abstract string GetSDKVersion();

        /// <summary> 播放背景音乐 </summary>
        public abstract void PlayBackgroundMusic();

        /// <summary> 停止背景音乐 </summary>
        public abstract void StopBackgroundMusic();
    }
}
