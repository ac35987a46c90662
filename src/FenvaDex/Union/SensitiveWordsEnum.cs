namespace FenvaDex.Union
{
    /// <summary>
    /// 过滤结果。
    /// </summary>
    public enum SensitiveWordsEnum
    {
        /// <summary>
        /// 没有敏感词，可以通过。
        /// </summary>
        PASS = 1,

        /// <summary>
        /// 不通过。
        /// </summary>
        REJIECT = 2,

        /// <summary>
        /// 未知状态。
        /// </summary>
        UNKNOW = 3
    }
}
