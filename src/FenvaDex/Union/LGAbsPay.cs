using System;

namespace FenvaDex.Union
{
    /// <summary>
    /// The callbacks are static, so every implementation and caller shares one handler each;
    /// assigning replaces the previous one.
    /// </summary>
    public abstract class LGAbsPay : IDisposable
    {
        /// <summary>
        /// 支付结束的回调
        /// </summary>
        public static Action<int, string> PayResultCallback;

        /// <summary>
        /// 查询是否可以支付的回调
        /// 参数1：是否可以支付。true 表示可以支付；false 表示不支持支付
        /// 参数2：错误码
        /// 参数3：错误信息
        /// </summary>
        public static Action<bool, int, string> QueryPaySupportCallback;

        /// <summary>
        /// 发起支付
        /// </summary>
        /// <param name="externalOrder">订单信息,请参考集成指南-充值功能-发起支付-2.2生成订单-订单字段</param>
        public abstract void Pay(string externalOrder);

        /// <summary>
        /// 生成签名
        /// </summary>
        /// <param name="lgOrderInfoForPay"></param>
        /// <returns></returns>
        public abstract string GenerateOrderInfo(LGOrderInfoForPay lgOrderInfoForPay);

        /// <summary>
        /// 查询是否可支付
        /// </summary>
        /// <param name="totalAmount">总价（分）</param>
        public abstract void QueryPaySupport(long totalAmount);

        /// <summary>
        /// Android implementations of Pay and QueryPaySupport return before the result arrives;
        /// results come only through the static callbacks.
        /// </summary>
        public abstract void Dispose();
    }
}
