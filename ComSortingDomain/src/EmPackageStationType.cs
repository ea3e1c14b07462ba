namespace Com.Sorting.Domain
{
    /// <summary>
    /// 袋子高度
    /// </summary>
    public enum EmPackageStationType
    {
        /// <summary>
        /// 高身摆位
        /// </summary>
        Height =1,
        /// <summary>
        /// 低身摆位
        /// </summary>
        Low=2
    }
}
