namespace FenvaDex.Union
{
    /// <summary>
    /// 开屏的请求参数
    /// </summary>
    public class LGSplashAdRequestParams : LGBaseAdRequestParams
    {
        /// <summary> 兜底广告位 ID </summary>
        public string defaultCodeId;

        /// <summary> 加载超时（毫秒） </summary>
        public int timeOut;
    }
}
