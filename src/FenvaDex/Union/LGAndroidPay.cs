#if UNITY_ANDROID
using System;
using UnityEngine;

namespace FenvaDex.Union
{
    public class LGAndroidPay : LGAbsPay
    {
        public override void Pay(string externalOrder)
        {
            AndroidJavaRunnable runnable = () =>
            {
                try
                {
                    LGAndroidPayObjectFactory.LG_SDK_PAY_SERVICE.Call("tryPay", externalOrder, new AndroidPayCallback());
                }
                catch (Exception)
                {
                }
            };
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        public override string GenerateOrderInfo(LGOrderInfoForPay lgOrderInfoForPay)
        {
            return LGAndroidPayObjectFactory.LG_SDK_PAY_SERVICE.Call<string>("generateSign",
                lgOrderInfoForPay.open_id,
                lgOrderInfoForPay.order_no,
                lgOrderInfoForPay.subject,
                lgOrderInfoForPay.total_amount,
                lgOrderInfoForPay.notify_url,
                lgOrderInfoForPay.product_id,
                lgOrderInfoForPay.body,
                lgOrderInfoForPay.trade_time,
                lgOrderInfoForPay.valid_time,
                lgOrderInfoForPay.custom_callback_info,
                lgOrderInfoForPay.sign_type,
                lgOrderInfoForPay.pay_key
            );
        }

        public override void QueryPaySupport(long totalAmount)
        {
            AndroidJavaRunnable runnable = () =>
            {
                try
                {
                    LGAndroidPayObjectFactory.LG_SDK_PAY_SERVICE.Call("queryPaySupport", totalAmount,
                        new AndroidPaySupportCallback());
                }
                catch (Exception)
                {
                }
            };
            LGAndroidCoreObjectFactory.GetActivity().Call("runOnUiThread", runnable);
        }

        public override void Dispose()
        {
        }

        private sealed class AndroidPayCallback : AndroidJavaProxy
        {
            public AndroidPayCallback() : base("com.ss.union.game.sdk.pay.callback.LGPayCallback")
            {
            }

            public void onPayResult(int error_code, string error_msg)
            {
                if (PayResultCallback != null)
                {
                    UnityDispatcher.PostTask(() => { PayResultCallback(error_code, error_msg); });
                }
            }
        }

        private sealed class AndroidPaySupportCallback : AndroidJavaProxy
        {
            public AndroidPaySupportCallback() : base("com.ss.union.game.sdk.pay.callback.LGPaySupportCallback")
            {
            }

            public void onResponse(int error_code, string error_msg)
            {
                if (QueryPaySupportCallback != null)
                {
                    UnityDispatcher.PostTask(() => { QueryPaySupportCallback(error_code == 0, error_code, error_msg); });
                }
            }
        }
    }
}
#endif
