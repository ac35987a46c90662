// Stands in for the Java side of the Android SDK: payment. Billing answers unpaid: nothing can be bought here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace com.ss.union.game.sdk.pay
{
    public static class LGPayManager
    {
        private static readonly PayService payService = new PayService();

        public static PayService getPayService() { return payService; }
    }

    public class PayService
    {
        public const int PayUnavailable = -1;

        public void tryPay(string externalOrder, AndroidJavaProxy callback)
        {
            callback.Invoke("onPayResult", new object[] { PayUnavailable, "payment is not available" });
        }

        public void queryPaySupport(long totalAmount, AndroidJavaProxy callback)
        {
            callback.Invoke("onResponse", new object[] { PayUnavailable, "payment is not supported" });
        }

        /// <summary>The order's fields as JSON, signed: "sign" is the HMAC-SHA256 (hex) keyed by pay_key over the
        /// non-empty fields other than sign_type, as key=value joined by '&amp;' in key order.</summary>
        public string generateSign(string open_id, string order_no, string subject, string total_amount, string notify_url, string product_id,
            string body, long trade_time, int valid_time, string custom_callback_info, string sign_type, string pay_key)
        {
            SortedDictionary<string, object> order = new SortedDictionary<string, object>(StringComparer.Ordinal)
            {
                { "open_id", open_id }, { "order_no", order_no }, { "subject", subject }, { "total_amount", total_amount },
                { "notify_url", notify_url }, { "product_id", product_id }, { "body", body }, { "trade_time", trade_time },
                { "valid_time", valid_time }, { "custom_callback_info", custom_callback_info }
            };
            string content = string.Join("&", order.Where(f => !string.IsNullOrEmpty(f.Value?.ToString())).Select(f => f.Key + "=" + f.Value));
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(pay_key)))
            {
                order["sign"] = Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(content))).ToLowerInvariant();
            }
            order["sign_type"] = sign_type;
            return JsonSerializer.Serialize(order);
        }
    }
}
