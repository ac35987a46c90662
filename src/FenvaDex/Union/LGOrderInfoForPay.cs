namespace FenvaDex.Union
{
    /// <summary> 创建订单必要参数。  </summary>
    public class LGOrderInfoForPay
    {
        /// <summary> open id. </summary>
        public string open_id;

        /// <summary>  订单号。</summary>
        public string order_no;

        /// <summary>  商品标题. </summary>
        public string subject;

        /// <summary>  金额 单位 分. </summary>
        public string total_amount;

        /// <summary>  下单提交的回调地址 </summary>
        public string notify_url;

        /// <summary>  商品 ID. </summary>
        public string product_id;

        /// <summary>  商品描述. </summary>
        public string body;

        /// <summary>  下单时间 秒 </summary>
        public long trade_time;

        /// <summary>  下单有效时间 </summary>
        public int valid_time;

        /// <summary>  下单回调标识 </summary>
        public string custom_callback_info;

        /// <summary>  验签算法，可选值：HMAC-SHA256、RSA-SHA256。必须和申请的支付算法保持一致 </summary>
        public string sign_type;

        /// <summary>  创建订单的私钥。必须与申请提供的密钥保持一致 </summary>
        public string pay_key;
    }
}
