namespace FenvaDex.Union
{
    /// <summary>
    /// 广告请求的公共参数
    /// </summary>
    public class LGBaseAdRequestParams
    {
        /// <summary> 期望的图片尺寸 </summary>
        public class ExpectedImageSize
        {
            public int Width;
            public int Height;
        }

        /// <summary> Android 广告位 ID </summary>
        public string android_AdId;

        /// <summary> iOS 广告位 ID </summary>
        public string ios_AdId;

        /// <summary> 当前平台的广告位 ID（Android 上即 android_AdId） </summary>
        public string codeId
        {
            get
            {
#if UNITY_ANDROID
                return android_AdId;
#else
                return ios_AdId;
#endif
            }
        }

        /// <summary> 期望的图片尺寸，默认不为 null </summary>
        public ExpectedImageSize expectedImageSize = new ExpectedImageSize();

        /// <summary> 是否支持 DeepLink </summary>
        public bool supDeepLink = true;

        /// <summary> 请求广告的数量 </summary>
        public int requestAdCount = 1;

        /// <summary> 视频播放方向（横竖屏） </summary>
        public int videoPlayOrientation;

        /// <summary> 是否优先使用模版广告 </summary>
        public bool isExpressAd;
    }
}
