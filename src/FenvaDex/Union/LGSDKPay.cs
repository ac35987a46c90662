namespace FenvaDex.Union
{
    /// <summary>
    /// 游戏 SDK -> 支付
    /// </summary>
    public static class LGSDKPay
    {
        /// <summary>
        /// Same instance as Singeton&lt;LGPayService&gt;.Instance.
        /// </summary>
        public static LGPayService PayService
        {
            get { return Singeton<LGPayService>.Instance; }
        }
    }
}
