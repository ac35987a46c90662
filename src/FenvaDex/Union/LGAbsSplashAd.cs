using System;

namespace FenvaDex.Union
{
    /// <summary>
    /// 开屏广告。回调都在主线程（UnityDispatcher）上执行。
    /// </summary>
    public abstract class LGAbsSplashAd : IDisposable
    {
        /// <summary> 加载失败：错误码、错误信息 </summary>
        public Action<int, string> OnLoadError;

        /// <summary> [Android] 加载超时 </summary>
        public Action AndroidOnTimeout;

        /// <summary> 加载成功 </summary>
        public Action OnSplashAdLoaded;

        /// <summary> 即将展示 </summary>
        public Action OnWillVisible_Interaction;

        /// <summary> 点击 </summary>
        public Action OnDidClick_Interaction;

        /// <summary> 关闭（看完或跳过后） </summary>
        public Action OnAdClose_Interaction;

        /// <summary> [Android] 点击跳过 </summary>
        public Action Android_OnSkipClick_Interaction;

        /// <summary> 加载开屏广告 </summary>
        public abstract void LoadSplashAd(LGSplashAdRequestParams requestParams);

        /// <summary> 展示开屏广告 </summary>
        public abstract void ShowSplashAd();

        public abstract void Dispose();
    }
}
