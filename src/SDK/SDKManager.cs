/*
 * Lazily creates one SDKManager backed by SDKOhayoo. ShowRewardVideo forwards to that SDK, which
 * reports back through the two public Action fields or through OnRewardVideoError.
 */
using System;
using UnityEngine;

namespace SDK
{
    /// <summary>
    /// 游戏使用广告的入口。第一次使用时创建并初始化 SDKOhayoo；
    /// 页面在播放激励视频前设置完成/跳过的回调。
    /// </summary>
    public class SDKManager
    {
        private static SDKManager instance;

        private SDKBase sdk;

        /// <summary>
        /// 激励视频看完
        /// </summary>
        public Action OnRewardVideoComplete;

        /// <summary>
        /// 激励视频被跳过
        /// </summary>
        public Action OnRewardVideoSkipped;

        public static SDKManager Instance()
        {
            if (instance == null)
            {
                instance = new SDKManager();
                instance.sdk = new SDKOhayoo();
                // Init runs right after construction, before any ShowRewardVideo call can reach
                // sdk.
                instance.sdk.Init();
            }
            return instance;
        }

        public void ShowRewardVideo(string androidAdID)
        {
            sdk.ShowRewardVideo(androidAdID);
        }

        /// <summary>
        /// 激励视频加载或播放出错（由 SDK 调用）
        /// </summary>
        public void OnRewardVideoError()
        {
            // Only logs; neither callback is invoked, so a caller waiting for complete or skipped
            // is not told about the error.
            Debug.Log("SDKManager OnRewardVideoError");
        }
    }
}
