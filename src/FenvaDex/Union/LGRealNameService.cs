using System;

namespace FenvaDex.Union
{
    /// <summary>
    /// 实名认证
    /// </summary>
    public class LGRealNameService : Singeton<LGRealNameService>
    {
        private LGAbsRealName _lgAbsRealName;

        public LGRealNameService()
        {

#if !UNITY_EDITOR
#if UNITY_ANDROID
            _lgAbsRealName = new LGAndroidRealName();
#endif
#endif
        }
        /// <summary>
        /// 检查用户实名状态；以及检查用户是否受限
        /// </summary>
        /// <param name="onSuccess">检查成功状态</param>
        /// <para>参数1：是否成年人。true 表示成年人；false 表示未成年人</para>
        /// <para>参数2：是否需要弹出实名认证 UI。true 表示需要弹出认证界面；false 表示不需要弹出认证界面</para>
        /// <param name="onFail">检查失败状态</param>
        public void CheckDeviceRealName(Action<bool, bool> onSuccess = null, Action<int, string> onFail = null)
        {
            if (_lgAbsRealName != null)
            {
                _lgAbsRealName.CheckDeviceRealName(onSuccess, onFail);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 发起实名认证
        /// </summary>
        public void RealNameAuth()
        {
            if (_lgAbsRealName != null)
            {
                _lgAbsRealName.RealNameAuth();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public void Dispose()
        {
            if (_lgAbsRealName != null)
            {
                _lgAbsRealName.Dispose();
            }
            else
            {
                throw new NotImplementedException();
            }
        }
    }
}
