using System;
using System.Collections.Generic;

namespace FenvaDex.Union
{
    /// <summary>
    /// 数据上报（AppLog）
    /// </summary>
    public class LGAppLogService : Singeton<LGAppLogService>
    {
        private LGAbsApplog _lgAbsApplog;

        public LGAppLogService()
        {
#if !UNITY_EDITOR
#if UNITY_ANDROID
            _lgAbsApplog = new LGAndroidAppLog();
#endif
#endif
        }

        /// <summary>
        /// [Android] 立即上报缓存的事件
        /// </summary>
        public void Android_Flush()
        {
            if (_lgAbsApplog != null)
            {
                _lgAbsApplog.Android_Flush();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 设置用户唯一 ID
        /// </summary>
        public void SetUserUniqueID(string id)
        {
            if (_lgAbsApplog != null)
            {
                _lgAbsApplog.SetUserUniqueID(id);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 设置自定义 header 信息
        /// </summary>
        public void SetHeaderInfo(Dictionary<string, object> custom)
        {
            if (_lgAbsApplog != null)
            {
                _lgAbsApplog.SetHeaderInfo(custom);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 获取 AB 实验配置（JSON），取不到时为默认值
        /// </summary>
        public string GetAbConfig(string key, string defaultValue)
        {
            if (_lgAbsApplog != null)
            {
                return _lgAbsApplog.GetAbConfig(key, defaultValue);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 上报自定义事件，参数为 JSON
        /// </summary>
        public void OnEventV3(string label, string paramJson)
        {
            if (_lgAbsApplog != null)
            {
                _lgAbsApplog.OnEventV3(label, paramJson);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 设备 ID
        /// </summary>
        public string GetDid()
        {
            if (_lgAbsApplog != null)
            {
                return _lgAbsApplog.GetDid();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// udid
        /// </summary>
        public string GetUdid()
        {
            if (_lgAbsApplog != null)
            {
                return _lgAbsApplog.GetUdid();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 安装 ID
        /// </summary>
        public string GetIid()
        {
            if (_lgAbsApplog != null)
            {
                return _lgAbsApplog.GetIid();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 会话 ID
        /// </summary>
        public string GetSsid()
        {
            if (_lgAbsApplog != null)
            {
                return _lgAbsApplog.GetSsid();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 用户唯一 ID
        /// </summary>
        public string GetUserUniqueID()
        {
            if (_lgAbsApplog != null)
            {
                return _lgAbsApplog.GetUserUniqueID();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// client udid
        /// </summary>
        public string GetClientUdid()
        {
            if (_lgAbsApplog != null)
            {
                return _lgAbsApplog.GetClientUdid();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// open udid
        /// </summary>
        public string GetOpenUdid()
        {
            if (_lgAbsApplog != null)
            {
                return _lgAbsApplog.GetOpenUdid();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 设置公共 header
        /// </summary>
        public void SetCommonHeader(string key, string value)
        {
            if (_lgAbsApplog != null)
            {
                _lgAbsApplog.SetCommonHeader(key, value);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 移除公共 header
        /// </summary>
        public void RemoveCommonHeader(string key)
        {
            if (_lgAbsApplog != null)
            {
                _lgAbsApplog.RemoveCommonHeader(key);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 设置渠道
        /// </summary>
        public void SetChannel(string value)
        {
            if (_lgAbsApplog != null)
            {
                _lgAbsApplog.SetChannel(value);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 设置区服 ID
        /// </summary>
        public void SetZoneID(string value)
        {
            if (_lgAbsApplog != null)
            {
                _lgAbsApplog.SetZoneID(value);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 设置服务器 ID
        /// </summary>
        public void SetServerID(string value)
        {
            if (_lgAbsApplog != null)
            {
                _lgAbsApplog.SetServerID(value);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 设置 SDK open id
        /// </summary>
        public void SetSdkOpenId(string value)
        {
            if (_lgAbsApplog != null)
            {
                _lgAbsApplog.SetSdkOpenId(value);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 设置用户类型
        /// </summary>
        public void SetUserType(string value)
        {
            if (_lgAbsApplog != null)
            {
                _lgAbsApplog.SetUserType(value);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 设置角色 ID
        /// </summary>
        public void SetRoleID(string value)
        {
            if (_lgAbsApplog != null)
            {
                _lgAbsApplog.SetRoleID(value);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 设置用户等级
        /// </summary>
        public void SetUserLevel(string value)
        {
            if (_lgAbsApplog != null)
            {
                _lgAbsApplog.SetUserLevel(value);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public void Dispose()
        {
            if (_lgAbsApplog != null)
            {
                _lgAbsApplog.Dispose();
            }
            else
            {
                throw new NotImplementedException();
            }
        }
    }
}
