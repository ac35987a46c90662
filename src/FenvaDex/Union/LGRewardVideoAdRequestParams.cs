namespace FenvaDex.Union
{
    /// <summary>
    /// 激励视频的请求参数
    /// </summary>
    public class LGRewardVideoAdRequestParams : LGBaseAdRequestParams
    {
        /// <summary> 用户 ID </summary>
        public string userID;

        /// <summary> 奖励名称 </summary>
        public string rewardName;

        /// <summary> 奖励数量 </summary>
        public int rewardAmount;

        /// <summary> 透传给服务端验证的附加信息 </summary>
        public string mediaExtra;
    }
}
