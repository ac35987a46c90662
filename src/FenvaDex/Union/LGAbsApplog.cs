/*
 * Declares the AppLog reporting calls as abstract members. LGAppLogService creates one instance,
 * LGAndroidAppLog on Android builds outside the editor, and forwards each of its calls to the
 * same-named member here. When no instance was created, each service call throws
 * NotImplementedException instead.
 */
using System;
using System.Collections.Generic;

namespace FenvaDex.Union
{
    /// <summary>
    /// 数据上报（AppLog）
    /// </summary>
    public abstract class LGAbsApplog : IDisposable
    {
        /// <summary> [Android] 立即上报缓存的事件 </summary>
        public abstract void Android_Flush();

        /// <summary> 设置用户唯一 ID </summary>
        public abstract void SetUserUniqueID(string id);

        /// <summary> 设置自定义 header 信息 </summary>
        public abstract void SetHeaderInfo(Dictionary<string, object> custom);

        /// <summary> 获取 AB 实验配置（JSON），取不到时为默认值 </summary>
        public abstract string GetAbConfig(string key, string defaultValue);

        /// <summary> 上报自定义事件，参数为 JSON </summary>
        public abstract void OnEventV3(string label, string paramJson);

        /// <summary>
        /// Identifier getters; the service returns each result to its caller unchanged.
        /// </summary>
        public abstract string GetDid();
        public abstract string GetUdid();
        public abstract string GetIid();
        public abstract string GetSsid();
        public abstract string GetUserUniqueID();
        public abstract string GetClientUdid();
        public abstract string GetOpenUdid();

        /// <summary>
        /// Header and user-profile setters; the service passes each string argument through as
        /// given.
        /// </summary>
        public abstract void SetCommonHeader(string key, string value);
        public abstract void RemoveCommonHeader(string key);
        public abstract void SetChannel(string value);
        public abstract void SetZoneID(string value);
        public abstract void SetServerID(string value);
        public abstract void SetSdkOpenId(string value);
        public abstract void SetUserType(string value);
        public abstract void SetRoleID(string value);
        public abstract void SetUserLevel(string value);

        /// <summary>
        /// Reached through LGAppLogService.Dispose, which throws instead when no platform instance
        /// exists.
        /// </summary>
        public abstract void Dispose();
    }
}
