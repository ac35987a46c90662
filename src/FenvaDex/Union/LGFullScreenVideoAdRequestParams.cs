namespace FenvaDex.Union
{
    /// <summary>
    /// 全屏视频的请求参数
    /// </summary>
    public class LGFullScreenVideoAdRequestParams : LGBaseAdRequestParams
    {
    }
}
