using System;

namespace FenvaDex.Union
{
    /// <summary>
    /// 激励视频。回调都在主线程（UnityDispatcher）上执行。
    /// </summary>
    public abstract class LGAbsRewardVideoAd : IDisposable
    {
        /// <summary> 加载失败：错误码、错误信息 </summary>
        public Action<int, string> OnLoadError;

        /// <summary> 加载成功 </summary>
        public Action OnRewardAdLoaded;

        /// <summary> 视频缓存完成，可以展示 </summary>
        public Action OnRewardAdCached;

        /// <summary> 展示 </summary>
        public Action OnAdShow_Interaction;

        /// <summary> 点击 </summary>
        public Action OnAdClick_Interaction;

        /// <summary> 关闭 </summary>
        public Action OnAdClose_Interaction;

        /// <summary> 播放出错 </summary>
        public Action OnVideoError_Interaction;

        /// <summary> 奖励验证：是否有效、奖励数量、奖励名称 </summary>
        public Action<bool, float, string> OnRewardAdVerify_Interaction;

        /// <summary> [Android] 跳过视频 </summary>
        public Action Android_OnSkippedVideo_Interaction;

        /// <summary> [Android] 视频播放完成 </summary>
        public Action Android_OnVideoComplete_Interaction;

        /// <summary> 加载激励视频广告 </summary>
        public abstract void LoadRewardAd(LGRewardVideoAdRequestParams rewardVideoAdRequestParams);

        /// <summary> 展示激励视频广告 </summary>
        public abstract void ShowRewardAd();

        public abstract void Dispose();
    }
}
