using System;

namespace FenvaDex.Union
{
    /// <summary>
    /// 核心基础功能
    /// </summary>
    public class LGCoreBaseService : Singeton<LGCoreBaseService>
    {
        private LGAbsCoreBase _lgAbsCoreBase;

        public LGCoreBaseService()
        {
#if !UNITY_EDITOR
#if UNITY_ANDROID
            _lgAbsCoreBase = new LGAndroidCoreBase();
#endif
#endif
        }

        /// <summary>
        /// 初始化，成功后回调初始化信息
        /// </summary>
        public void Init(Action<LGInitSuccessInfo> initCallback)
        {
            if (_lgAbsCoreBase != null)
            {
                UnityDispatcher.Init();
                _lgAbsCoreBase.Init(initCallback);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 在 (x, y) 显示互推
        /// </summary>
        public void ShowCrossPromotion(int x, int y)
        {
            if (_lgAbsCoreBase != null)
            {
                _lgAbsCoreBase.ShowCrossPromotion(x, y);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 关闭互推
        /// </summary>
        public void DismissCrossPromotion()
        {
            if (_lgAbsCoreBase != null)
            {
                _lgAbsCoreBase.DismissCrossPromotion();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 敏感词检测
        /// </summary>
        public void VerifySensitiveWords(string sensitiveWords, Action<SensitiveWordsEnum> verifyResult)
        {
            if (_lgAbsCoreBase != null)
            {
                _lgAbsCoreBase.VerifySensitiveWords(sensitiveWords, verifyResult);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// [Android] 打开浏览器
        /// </summary>
        public void Android_StartBrowser(string url)
        {
            if (_lgAbsCoreBase != null)
            {
                _lgAbsCoreBase.Android_StartBrowser(url);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// [Android] 注册内部 DeepLink 回调
        /// </summary>
        public void Android_RegisterDeepLinkInnerCallBack(Action<string> deeplinkFromInnerCallback)
        {
            if (_lgAbsCoreBase != null)
            {
                _lgAbsCoreBase.Android_RegisterDeepLinkInnerCallBack(deeplinkFromInnerCallback);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public void Dispose()
        {
            if (_lgAbsCoreBase != null)
            {
                _lgAbsCoreBase.Dispose();
            }
            else
            {
                throw new NotImplementedException();
            }
        }
    }
}
