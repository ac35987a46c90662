using System;

namespace FenvaDex.Union
{
    /// <summary>
    /// 核心基础功能
    /// </summary>
    public abstract class LGAbsCoreBase : IDisposable
    {
        /// <summary>
        /// 初始化，成功后回调初始化信息
        /// </summary>
        public abstract void Init(Action<LGInitSuccessInfo> initCallback);

        /// <summary>
        /// 在 (x, y) 显示互推
        /// </summary>
        public abstract void ShowCrossPromotion(int x, int y);

        /// <summary>
        /// 关闭互推
        /// </summary>
        public abstract void DismissCrossPromotion();

        /// <summary>
        /// 敏感词检测
        /// </summary>
        public abstract void VerifySensitiveWords(string sensitiveWords, Action<SensitiveWordsEnum> verifyResult);

        /// <summary>
        /// [Android] 打开浏览器
        /// </summary>
        public abstract void Android_StartBrowser(string url);

        /// <summary>
        /// [Android] 注册内部 DeepLink 回调
        /// </summary>
        public abstract void Android_RegisterDeepLinkInnerCallBack(Action<string> deeplinkFromInnerCallback);

        public abstract void Dispose();
    }
}
