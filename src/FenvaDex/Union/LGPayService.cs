using System;

namespace FenvaDex.Union
{
    /// <summary>
    /// 支付
    /// </summary>
    public class LGPayService : Singeton<LGPayService>
    {
        private LGAbsPay _lgAbsPay;

        public LGPayService()
        {
#if !UNITY_EDITOR 
#if UNITY_ANDROID
            _lgAbsPay = new LGAndroidPay();
#endif
#endif
        }

        /// <summary>
        /// 拉起支付界面
        /// </summary>
        /// <param name="externalOrder">订单信息</param>
        public void Pay(string externalOrder)
        {
            if (_lgAbsPay != null)
            {
                _lgAbsPay.Pay(externalOrder);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 根据LGOrderInfoForPay(参数对象)生成订单信息
        /// </summary>
        /// <param name="lgOrderInfoForPay"></param>
        /// <returns></returns>
        public string GenerateOrderInfo(LGOrderInfoForPay lgOrderInfoForPay)
        {
            if (_lgAbsPay != null)
            {
                return _lgAbsPay.GenerateOrderInfo(lgOrderInfoForPay);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 查询是否可以支付
        /// </summary>
        /// <param name="totalAmount">总价（分）</param>
        public void QueryPaySupport(long totalAmount)
        {
            if (_lgAbsPay != null)
            {
                _lgAbsPay.QueryPaySupport(totalAmount);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public void Dispose()
        {
            if (_lgAbsPay != null)
            {
                _lgAbsPay.Dispose();
            }
            else
            {
                throw new NotImplementedException();
            }
        }
    }
}
