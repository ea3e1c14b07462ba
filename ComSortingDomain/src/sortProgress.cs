namespace Com.Sorting.Domain
{
    /// <summary>
    /// 分拣进度
    /// </summary>
    public class sortProgress
    {
        /// <summary>
        /// 订单批次编码
        /// </summary>
        public string batchId { get; set; }
        /// <summary>
        /// 线路编码
        /// </summary>
        public string pathCode { get; set; }
        /// <summary>
        /// 明细SKU数量
        /// </summary>
        public int qty { get; set; }
        /// <summary>
        /// 已分拣SKU数量
        /// </summary>
        public int sortedQty { get; set; }
        /// <summary>
        /// 线路件数
        /// </summary>
        public int pathQty { get; set; }
        /// <summary>
        /// 已分拣件数
        /// </summary>
        public int pathSortedQty { get; set; }
    }
}
