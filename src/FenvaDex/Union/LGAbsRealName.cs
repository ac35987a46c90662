using System;

namespace FenvaDex.Union
{
    /// <summary>
    /// 实名认证
    /// </summary>
    public abstract class LGAbsRealName : IDisposable
    {
        /// <summary>
        /// 全局防沉迷信息结果回调。
        /// </summary>
        public static Action<LGAntiAddictionResult> GlobalAntiAddictionCallback;

        /// <summary>
        /// 全局实名成功的回调。
        /// </summary>
        public static Action<bool> GlobalRealNameSuccessCallback;

        /// <summary>
        /// 全局实名失败的回调。包含防沉迷时间到的回调。
        /// </summary>
        public static Action<int, string> GlobalRealNameFailCallback;

        /// <summary>
        /// 检查用户实名状态；以及检查用户是否受限
        /// </summary>
        /// <param name="onSuccess">检查成功状态</param>
        /// <para>参数1：是否成年人。true 表示成年人；false 表示未成年人</para>
        /// <para>参数2：是否需要弹出实名认证 UI。true 表示需要弹出认证界面；false 表示不需要弹出认证界面</para>
        /// <param name="onFail">检查失败状态</param>
        public abstract void CheckDeviceRealName(Action<bool, bool> onSuccess = null, Action<int, string> onFail = null);

        /// <summary>
        /// 发起实名认证
        /// </summary>
        public abstract void RealNameAuth();

        /// <summary>
        /// 释放所持有的资源。
        /// </summary>
        public abstract void Dispose();
    }
}
