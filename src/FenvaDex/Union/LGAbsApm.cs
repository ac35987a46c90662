using System;

namespace FenvaDex.Union
{
    /// <summary>
    /// 性能监控（APM）
    /// </summary>
    public abstract class LGAbsApm : IDisposable
    {
        /// <summary> 上报异常堆栈 </summary>
        public abstract void ReportException(string stackTrace);

        /// <summary> 触发测试 Crash </summary>
        public abstract void TriggerCrash();

        /// <summary> 为下一次 Crash 上报添加 tag </summary>
        public abstract void AddApmTags(string key, string value);

        public abstract void Dispose();
    }
}
