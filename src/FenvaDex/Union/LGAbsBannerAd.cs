using System;

namespace FenvaDex.Union
{
    /// <summary>
    /// banner 广告。回调都在主线程（UnityDispatcher）上执行。
    /// </summary>
    public abstract class LGAbsBannerAd : IDisposable
    {
        /// <summary> 加载失败：错误码、错误信息 </summary>
        public Action<int, string> OnLoadError;

        /// <summary> 加载成功 </summary>
        public Action OnBannerAdLoaded;

        /// <summary> 打开落地页 </summary>
        public Action OnAdOpened_Interaction;

        /// <summary> 关闭：两个附加信息（Android 上为空字符串） </summary>
        public Action<string, string> OnAdClosed_Interaction;

        /// <summary> 点击 </summary>
        public Action OnAdClicked_Interaction;

        /// <summary> 展示 </summary>
        public Action OnAdShow_Interaction;

        /// <summary> 加载 banner </summary>
        public abstract void LoadBannerAd(LGBannerAdRequestParams bannerAdRequestParams);

        /// <summary> 在 (x, y) 展示 banner </summary>
        public abstract void ShowBannerAd(int x, int y);

        /// <summary> 移除 banner </summary>
        public abstract void RemoveBannerAd();

        public abstract void Dispose();
    }
}
