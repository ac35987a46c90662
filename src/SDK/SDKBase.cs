namespace SDK
{
    /// <summary>
    /// 广告 SDK 的基类，SDKManager 通过它使用具体的 SDK
    /// </summary>
    public abstract class SDKBase
    {
        /// <summary>
        /// 初始化 SDK
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// 加载并播放激励视频，结果回调到 SDKManager
        /// </summary>
        public abstract void ShowRewardVideo(string androidAdID);
    }
}
