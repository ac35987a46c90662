/*
 * Drives a rewarded video through the LGSDKCore mediation service and reports its outcome to
 * SDKManager. Init starts the SDK, and the static success flag gates every later request;
 * ShowRewardVideo only requests a load, and the ad is shown from the cached callback once loading
 * has finished. The loaded callback attaches the playback handlers. The video-complete and skip
 * handlers record whether the video finished, and the close handler turns that flag into a
 * complete or skipped report. Only one ad object exists at a time; it is released on load error or
 * on close, which allows the next request.
 */
using UnityEngine;
using FenvaDex.Union;

namespace SDK
{
    /// <summary>
    /// 抖音的broad sdk
    /// </summary>
    public class SDKOhayoo : SDKBase
    {
        /// <summary>
        /// Static, so the static init callback can set it, and once the SDK has reported success it
        /// stays true for every instance.
        /// </summary>
        private static  bool sdkinitSucess = false;
        
        private const string TAG = "-RewardVideoAd-";
        
        /// <summary>
        /// The single live ad; while it is non-null, further requests are refused until
        /// ReleaseAdObject clears it.
        /// </summary>
        private LGAbsRewardVideoAd _lgAbsRewardVideoAd;
        
        private bool isLoadingAd;
        /// <summary>
        /// Set by the video-complete handler and read on close; it is reset at each new load so
        /// that a previous ad's completion cannot count.
        /// </summary>
        private bool isAdComplete;
        public override void Init()
        {
            Debug.Log("SDKOhayoo Init");
            LGSDKCore.Init(InitSuccess);
        }
        
        private static void InitSuccess(LGInitSuccessInfo lgInitSuccessInfo)
        {
            Debug.Log("SDKOhayoo InitSuccess");
            sdkinitSucess = true;
        }

        public override void ShowRewardVideo(string androidAdID)
        {
            Debug.Log("SDKOhayoo ShowRewardVideo");
            // Nothing is displayed here: the ad is shown from the cached callback once loading
            // finishes.
            LoadRewardVideoAd(androidAdID, orientation:1);
        }
        
        /// <summary>
        /// 激励视频-这里是必要的加载广告数据过程
        /// </summary>
        private void LoadRewardVideoAd(string androidAdID,int orientation = 1, string iosAdId = "", bool isExpressAd = false)
        {
            // Each guard returns without calling SDKManager, so a request made before init, during
            // loading or while an ad exists gets no outcome callback.
            if (!sdkinitSucess)
            {
                return ;
            }
            if (isLoadingAd)  // 广告加载过程中不允许互动
            {
                return ;
            }
            if (_lgAbsRewardVideoAd != null)
            {
                Log.E("广告已经加载");
                return ;
            }
            isAdComplete = false;
            _lgAbsRewardVideoAd = LGSDKCore.MediationAdService.CreateRewardVideoAd();

            // 视频错误的回调 
            _lgAbsRewardVideoAd.OnLoadError = (int code, string message) =>
            {
                isLoadingAd = false;
                string msg = "OnRewardVideoAdError-- code : " + code + "--message : " + message;
                PrintD(msg);
                // Releasing clears the ad field before the error is reported, so the next
                // ShowRewardVideo can create a new ad.
                ReleaseAdObject();
                SDKManager.Instance().OnRewardVideoError();
            };
            // 广告加载成功的回调
            _lgAbsRewardVideoAd.OnRewardAdLoaded = () =>
            {
                isLoadingAd = false;
                PrintD("OnRewardVideoAdLoad");
                RegisterRewardVideoAdInteractionListener();
            };
            _lgAbsRewardVideoAd.OnRewardAdCached = () =>
            {
                isLoadingAd = false;
                // 展示广告
                if (_lgAbsRewardVideoAd != null)
                {
                    _lgAbsRewardVideoAd.ShowRewardAd();
                }
                PrintD("OnRewardVideoAdCached");
            };

            LGRewardVideoAdRequestParams param = new LGRewardVideoAdRequestParams();
            param.android_AdId = androidAdID;
            param.ios_AdId = iosAdId;
            param.videoPlayOrientation = orientation; // 横竖屏
            param.isExpressAd = isExpressAd;
            param.userID = "user123";
            param.rewardName = "金币";
            param.rewardAmount = 5;
            param.mediaExtra = "media_extra";
            _lgAbsRewardVideoAd.LoadRewardAd(param);
            // Set after the load call; the load error, loaded and cached callbacks each clear it.
            isLoadingAd = true;
        }

        /// <summary>
        /// 激励视频播放过程，播放完成会有回调
        /// </summary>
        private void RegisterRewardVideoAdInteractionListener()
        {
            if (_lgAbsRewardVideoAd == null)
            {
                string msg = "RegisterRewardVideoAdInteractionListener Error : _lgAbsRewardVideoAd is null";
                PrintD(msg);
                return;
            }

            _lgAbsRewardVideoAd.OnAdShow_Interaction = OnRewardedAdShow;
            _lgAbsRewardVideoAd.OnAdClose_Interaction = OnRewardedAdClosed;
            _lgAbsRewardVideoAd.OnVideoError_Interaction = OnVideoError;
            _lgAbsRewardVideoAd.OnRewardAdVerify_Interaction = OnRewardVerify;
            _lgAbsRewardVideoAd.OnAdClick_Interaction = OnRewardClick;
            _lgAbsRewardVideoAd.Android_OnSkippedVideo_Interaction = Android_OnSkippedVideo;
            _lgAbsRewardVideoAd.Android_OnVideoComplete_Interaction = Android_OnVideoComplete;
        }
        private void OnRewardedAdShow()
        {
            PrintD("onRewardedAdShow");
        }

        private void OnRewardClick()
        {
            PrintD("onRewardClick");
        }

        private void OnRewardedAdClosed()
        {
          
            PrintD("onRewardedAdClosed");
            // A close with no complete event, or one that follows a skip, is reported as skipped.
            if (isAdComplete)
            {
                SDKManager.Instance().OnRewardVideoComplete();
            }
            else
            {
                SDKManager.Instance().OnRewardVideoSkipped();
            }
            
            // Releasing last frees the slot for the next request.
            ReleaseAdObject();
        }

        private void OnVideoError()
        {
            PrintD("onVideoError");
            SDKManager.Instance().OnRewardVideoError();
        }
        
        private void OnRewardVerify(bool rewardVerify, float rewardAmount, string rewardName)
        {
            string msg = "OnRewardVerify : rewardVerify = " + rewardVerify + "--rewardAmount = " + rewardAmount + "--rewardName = " + rewardName;
            PrintD(msg);
        }
        
        private void Android_OnVideoComplete()
        {
            isAdComplete = true;
            PrintD("onVideoComplete");
        }

        private void Android_OnSkippedVideo()
        {
            isAdComplete = false;
            PrintD("onSkippedVideo");
        }

        public void ReleaseAdObject()
        {
            if (_lgAbsRewardVideoAd != null)
            {
                _lgAbsRewardVideoAd.Dispose();
                _lgAbsRewardVideoAd = null;
            }
        }
        
        private void PrintD(string msg)
        {
            Log.D(TAG + msg);
        }

        private void PrintE(string msg)
        {
            Log.E( TAG +  msg);
        }
    }
}
