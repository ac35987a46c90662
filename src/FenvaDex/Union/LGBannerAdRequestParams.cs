namespace FenvaDex.Union
{
    /// <summary>
    /// banner 的请求参数
    /// </summary>
    public class LGBannerAdRequestParams : LGBaseAdRequestParams
    {
        /// <summary> 轮播间隔（秒） </summary>
        public int refreshTime;

        /// <summary> 是否显示关闭按钮 </summary>
        public bool allowShowCloseBtn;
    }
}
