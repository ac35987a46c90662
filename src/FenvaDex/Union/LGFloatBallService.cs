using System;

namespace FenvaDex.Union
{
    /// <summary>
    /// 悬浮球
    /// </summary>
    public class LGFloatBallService : Singeton<LGFloatBallService>
    {
        private LGAbsFloatBall _lgAbsFloatBall;

        public LGFloatBallService()
        {
#if !UNITY_EDITOR
#if UNITY_ANDROID
            _lgAbsFloatBall = new LGAndroidFloatBall();
#endif
#endif
        }

        /// <summary>
        /// 在激励视频场景尝试展示广告量，获得奖励时回调
        /// </summary>
        public void TryShowAdVolumeInRewardVideoScene(Action onRewardCallback)
        {
            if (_lgAbsFloatBall != null)
            {
                _lgAbsFloatBall.TryShowAdVolumeInRewardVideoScene(onRewardCallback);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 退出广告量模式
        /// </summary>
        public void ExitAdVolumeMode()
        {
            if (_lgAbsFloatBall != null)
            {
                _lgAbsFloatBall.ExitAdVolumeMode();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 在默认位置创建悬浮球
        /// </summary>
        public void CreateBall()
        {
            if (_lgAbsFloatBall != null)
            {
                _lgAbsFloatBall.CreateBall();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 在 (x, y) 创建悬浮球
        /// </summary>
        public void CreateBall(int x, int y)
        {
            if (_lgAbsFloatBall != null)
            {
                _lgAbsFloatBall.CreateBall(x, y);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public void Dispose()
        {
            if (_lgAbsFloatBall != null)
            {
                _lgAbsFloatBall.Dispose();
            }
            else
            {
                throw new NotImplementedException();
            }
        }
    }
}
