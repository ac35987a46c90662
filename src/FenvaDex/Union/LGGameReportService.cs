using System;

namespace FenvaDex.Union
{
    /// <summary>
    /// 游戏业务事件上报
    /// </summary>
    public class LGGameReportService : Singeton<LGGameReportService>
    {
        private LGAbsGameReport _lgAbsGameReport;

        public LGGameReportService()
        {
#if !UNITY_EDITOR
#if UNITY_ANDROID
            _lgAbsGameReport = new LGAndroidGameReport();
#endif
#endif
        }

        /// <summary>
        /// 注册
        /// </summary>
        public void OnEventRegister(string method, bool isSuccess)
        {
            if (_lgAbsGameReport != null)
            {
                _lgAbsGameReport.OnEventRegister(method, isSuccess);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 登录
        /// </summary>
        public void OnEventLogin(string method, bool isSuccess)
        {
            if (_lgAbsGameReport != null)
            {
                _lgAbsGameReport.OnEventLogin(method, isSuccess);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 付费
        /// </summary>
        public void OnEventPurchase(string contentType, string contentName, string contentId, int contentNumber, string paymentChannel, string currency, bool isSuccess, int currencyAmount)
        {
            if (_lgAbsGameReport != null)
            {
                _lgAbsGameReport.OnEventPurchase(contentType, contentName, contentId, contentNumber, paymentChannel, currency, isSuccess, currencyAmount);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 绑定社交账号
        /// </summary>
        public void OnEventAccessAccount(string accountType, bool isSuccess)
        {
            if (_lgAbsGameReport != null)
            {
                _lgAbsGameReport.OnEventAccessAccount(accountType, isSuccess);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 任务
        /// </summary>
        public void OnEventQuest(string questId, string questType, string questName, int questNo, bool isSuccess, string description)
        {
            if (_lgAbsGameReport != null)
            {
                _lgAbsGameReport.OnEventQuest(questId, questType, questName, questNo, isSuccess, description);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 升级
        /// </summary>
        public void OnEventUpdateLevel(int level)
        {
            if (_lgAbsGameReport != null)
            {
                _lgAbsGameReport.OnEventUpdateLevel(level);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 创建角色
        /// </summary>
        public void OnEventCreateGameRole(string gameRoleId)
        {
            if (_lgAbsGameReport != null)
            {
                _lgAbsGameReport.OnEventCreateGameRole(gameRoleId);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 下单
        /// </summary>
        public void OnEventCheckOut(string contentType, string contentName, string contentId, int contentNumber, bool isVirtualCurrency, string virtualCurrency, string currency, bool isSuccess, int currencyAmount)
        {
            if (_lgAbsGameReport != null)
            {
                _lgAbsGameReport.OnEventCheckOut(contentType, contentName, contentId, contentNumber, isVirtualCurrency, virtualCurrency, currency, isSuccess, currencyAmount);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 收藏
        /// </summary>
        public void OnEventAddToFavorite(string contentType, string contentName, string contentId, int contentNumber, bool isSuccess)
        {
            if (_lgAbsGameReport != null)
            {
                _lgAbsGameReport.OnEventAddToFavorite(contentType, contentName, contentId, contentNumber, isSuccess);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 绑定支付渠道
        /// </summary>
        public void OnEventAccessPaymentChannel(string paymentChannel, bool isSuccess)
        {
            if (_lgAbsGameReport != null)
            {
                _lgAbsGameReport.OnEventAccessPaymentChannel(paymentChannel, isSuccess);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 加入购物车
        /// </summary>
        public void OnEventAddCart(string contentType, string contentName, string contentId, int contentNumber, bool isSuccess)
        {
            if (_lgAbsGameReport != null)
            {
                _lgAbsGameReport.OnEventAddCart(contentType, contentName, contentId, contentNumber, isSuccess);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 查看内容
        /// </summary>
        public void OnEventViewContent(string contentType, string contentName, string contentId)
        {
            if (_lgAbsGameReport != null)
            {
                _lgAbsGameReport.OnEventViewContent(contentType, contentName, contentId);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public void Dispose()
        {
            if (_lgAbsGameReport != null)
            {
                _lgAbsGameReport.Dispose();
            }
            else
            {
                throw new NotImplementedException();
            }
        }
    }
}
