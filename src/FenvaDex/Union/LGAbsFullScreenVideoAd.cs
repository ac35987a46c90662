using System;

namespace FenvaDex.Union
{
    /// <summary>
    /// 全屏视频。回调都在主线程（UnityDispatcher）上执行。
    /// </summary>
    public abstract class LGAbsFullScreenVideoAd : IDisposable
    {
        /// <summary> 加载失败：错误码、错误信息 </summary>
        public Action<int, string> OnLoadError;

        /// <summary> 加载成功 </summary>
        public Action OnFullScreenVideoAdLoaded;

        /// <summary> 视频缓存完成，可以展示 </summary>
        public Action OnFullScreenVideoAdCached;

        /// <summary> 展示 </summary>
        public Action OnAdShow_Interaction;

        /// <summary> 点击 </summary>
        public Action OnVideoAdClick_Interaction;

        /// <summary> 关闭 </summary>
        public Action OnAdClose_Interaction;

        /// <summary> 播放完成 </summary>
        public Action OnVideoComplete_Interaction;

        /// <summary> 播放出错 </summary>
        public Action OnVideoError_Interaction;

        /// <summary> 跳过视频 </summary>
        public Action OnSkippedVideo_Interaction;

        /// <summary> 加载全屏视频广告 </summary>
        public abstract void LoadFullScreenAd(LGFullScreenVideoAdRequestParams fullScreenVideoAdRequestParams);

        /// <summary> 展示全屏视频广告 </summary>
        public abstract void ShowFullScreenAd();

        public abstract void Dispose();
    }
}
