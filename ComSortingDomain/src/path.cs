namespace Com.Sorting.Domain
{
    /// <summary>
    /// 线路对象
    /// </summary>
    public class path
    {
        /// <summary>
        /// 线路编码
        /// </summary>
        public string pathCode { get; set; }
        /// <summary>
        /// 线路名称
        /// </summary>
        public string pathName { get; set; }
        /// <summary>
        /// 该线路的件数
        /// </summary>
        public int qty { get; set; }
        /// <summary>
        /// 该线路订单的状态
        /// </summary>
        public int state { get; set; }

    }
}
