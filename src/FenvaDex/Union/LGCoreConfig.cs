namespace FenvaDex.Union
{
    /// <summary>
    /// Explicit values 0 to 6; keep them stable if they are stored or compared as integers.
    /// </summary>
    public enum LGEditorComponentType
    {
        /// <summary> 核心必需服务,含 APP 基本信息、版本号、发布渠道、名称等信息、签名等 </summary>
        CoreBase = 0x00,
        /// <summary> 广告核心参数 </summary>
        CoreAdParams = 0x01,
        /// <summary> 广告网络信息 </summary>
        CoreAdNet = 0x02,
        /// <summary> Account . </summary>
        Account = 0x03,
        /// <summary> 推送服务. </summary>
        Push = 0x04,
        /// <summary> 游戏平台。可以与平台的某些功能进行集成. </summary>
        GamePlatform = 0x05,
        /// <summary> 构建设置 </summary>
        Build = 0x06,
    }

    /// <summary> 平台类型. </summary>
    public enum LGEditorPlatformType
    {
        /// <summary> Android . </summary>
        Android = 0,
        /// <summary> iOS . </summary>
        iOS = 1,
    }
}
