using System;

namespace FenvaDex.Union
{
    /// <summary>
    /// 性能监控（APM）
    /// </summary>
    public class LGApmService : Singeton<LGApmService>
    {
        private LGAbsApm _lgAbsApm;

        public LGApmService()
        {
#if !UNITY_EDITOR
#if UNITY_ANDROID
            _lgAbsApm = new LGAndroidApm();
#endif
#endif
        }

        /// <summary>
        /// 上报异常堆栈
        /// </summary>
        public void ReportException(string stackTrace)
        {
            if (_lgAbsApm != null)
            {
                _lgAbsApm.ReportException(stackTrace);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 触发测试 Crash
        /// </summary>
        public void TriggerCrash()
        {
            if (_lgAbsApm != null)
            {
                _lgAbsApm.TriggerCrash();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 为下一次 Crash 上报添加 tag
        /// </summary>
        public void AddApmTags(string key, string value)
        {
            if (_lgAbsApm != null)
            {
                _lgAbsApm.AddApmTags(key, value);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public void Dispose()
        {
            if (_lgAbsApm != null)
            {
                _lgAbsApm.Dispose();
            }
            else
            {
                throw new NotImplementedException();
            }
        }
    }
}
