using System;

namespace FenvaDex.Union
{
    /// <summary>
    /// 调试
    /// </summary>
    public class LGDebugService : Singeton<LGDebugService>
    {
        private LGAbsDebug _lgAbsDebug;

        public LGDebugService()
        {
#if !UNITY_EDITOR
#if UNITY_ANDROID
            _lgAbsDebug = new LGAndroidDebug();
#endif
#endif
        }

        /// <summary>
        /// 显示 SDK 版本
        /// </summary>
        public void ShowSdkVersion()
        {
            if (_lgAbsDebug != null)
            {
                _lgAbsDebug.ShowSdkVersion();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 获取 SDK 版本
        /// </summary>
        public string GetSDKVersion()
        {
            if (_lgAbsDebug != null)
            {
                return _lgAbsDebug.GetSDKVersion();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 播放背景音乐
        /// </summary>
        public void PlayBackgroundMusic()
        {
            if (_lgAbsDebug != null)
            {
                _lgAbsDebug.PlayBackgroundMusic();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 停止背景音乐
        /// </summary>
        public void StopBackgroundMusic()
        {
            if (_lgAbsDebug != null)
            {
                _lgAbsDebug.StopBackgroundMusic();
            }
            else
            {
                throw new NotImplementedException();
            }
        }
    }
}
