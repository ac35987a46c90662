namespace FenvaDex.Union
{
    /// <summary>
    /// 初始化成功的信息
    /// </summary>
    public class LGInitSuccessInfo
    {
        /// <summary> 设备 ID </summary>
        public string DeviceID;

        /// <summary> 安装 ID </summary>
        public string InstallID;

        /// <summary> 会话 ID </summary>
        public string SsID;

        /// <summary> 用户唯一 ID（未设置时为空） </summary>
        public string UserUniqueID;
    }
}
