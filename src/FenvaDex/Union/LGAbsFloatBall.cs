using System;

namespace FenvaDex.Union
{
    /// <summary>
    /// 悬浮球
    /// </summary>
    public abstract class LGAbsFloatBall : IDisposable
    {
        /// <summary> 在激励视频场景尝试展示广告量，获得奖励时回调 </summary>
        public abstract void TryShowAdVolumeInRewardVideoScene(Action onRewardCallback);

        /// <summary> 退出广告量模式 </summary>
        public abstract void ExitAdVolumeMode();

        /// <summary> 在默认位置创建悬浮球 </summary>
        public abstract void CreateBall();

        /// <summary> 在 (x, y) 创建悬浮球 </summary>
        public abstract void CreateBall(int x, int y);

        public abstract void Dispose();
    }
}
