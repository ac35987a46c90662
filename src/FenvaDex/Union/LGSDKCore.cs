using System;
using FenvaDex.Union;

namespace FenvaDex.Union
{
    /// <summary>
    /// Static facade over the SDK services; each accessor returns the shared Singeton instance, so
    /// repeated calls hand back the same object.
    /// </summary>
    public static class LGSDKCore
    {
        /// <summary>
        /// SDK 版本。
        /// </summary>
        public const string SDK_VERSION = "2.0.0.0";

        /// <summary>
        /// 初始化聚合 SDK 核心模块。
        /// </summary>
        /// <param name="initCallback">初始化完成的回调。</param>
        public static void Init(Action<LGInitSuccessInfo> initCallback)
        {
            // Init and CoreBaseService resolve to the same LGCoreBaseService instance, so state
            // set here is visible through that property.
            Singeton<LGCoreBaseService>.Instance.Init(initCallback);
        }


        /// <summary>
        /// Get聚合广告服务实例。
        /// </summary>
        public static LGMediationAdService MediationAdService
        {
            get { return Singeton<LGMediationAdService>.Instance; }
        }

        /// <summary>
        /// Get 实名认证服务实例。
        /// </summary>
        public static LGRealNameService RealNameService
        {
            get { return Singeton<LGRealNameService>.Instance; }
        }

        /// <summary>
        /// Get 调试服务实例。
        /// </summary>
        public static LGDebugService DebugService
        {
            get { return Singeton<LGDebugService>.Instance; }
        }

        /// <summary>
        /// Get App Log 服务实例。
        /// </summary>
        public static LGAppLogService AppLogService
        {
            get { return Singeton<LGAppLogService>.Instance; }
        }

        /// <summary>
        /// Get 游戏业务服务实例。
        /// </summary>
        public static LGGameReportService GameReportService
        {
            get { return Singeton<LGGameReportService>.Instance; }
        }

        /// <summary>
        /// Get 核心基础功能服务实例。
        /// </summary>
        public static LGCoreBaseService CoreBaseService
        {
            get
            {
                return Singeton<LGCoreBaseService>.Instance;
            }
        }

        /// <summary>
        /// Get 悬浮球组件服务实例
        /// </summary>
        public static LGFloatBallService FloatBallService
        {
            get
            {
                return Singeton<LGFloatBallService>.Instance;
            }
        }


        /// <summary>
        /// 触发 SDK 测试 Crash
        /// </summary>
        public static void TriggerCrash()
        {
            // TriggerCrash and AddApmTags go through LGApmService, which has no public accessor
            // here; this class is the only way in shown.
            Singeton<LGApmService>.Instance.TriggerCrash();
        }

        /// <summary>
        /// 上报 tags
        /// </summary>
        public static void AddApmTags(string key, string value)
        {
            Singeton<LGApmService>.Instance.AddApmTags(key, value);

        }
    }
}
