namespace FenvaDex.Union
{
    /// <summary>
    /// Values 0 to 5 are compared as integers in LGAntiAddictionResult.LimitType; keep them stable.
    /// PreReminder is a warning, not a block.
    /// </summary>
    public enum LGAntiAddictionLimitType
    {
        /// <summary>
        /// 未触发。
        /// </summary>
        None = 0,

        /// <summary>
        /// 未成年人受限 - 在线时长。
        /// </summary>
        TeenagerOnlineTimeLimit = 1,

        /// <summary>
        /// 未成年人受限 - 指定时间段。
        /// </summary>
        TeenagerInLimitDuration = 2,

        /// <summary>
        /// 重复启动游戏。
        /// </summary>
        GuestRecreate = 3,

        /// <summary>
        /// 游客受限 - 体验时长限制。
        /// </summary>
        GuestExperienceTimeLimit = 4,

        /// <summary>
        /// 未成年人预警 - 即将接近限制时间（只能用于未成年人累积在线时长受限）。
        /// </summary>
        PreReminder = 5
    }
}
