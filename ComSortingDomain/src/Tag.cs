namespace Com.Sorting.Domain
{
    /// <summary>
    /// 笛卡尔码明细
    /// </summary>
    public class tag
    {
        /// <summary>
        /// id is the key UpdateTag takes. state stays a raw int for storage; EmState is worked out
        /// from it on every read, and any value outside 0 to 3 reads as Init, the same as a real
        /// Init.
        /// </summary>
        public string id { get; set; }
        public string batchId { get; set; }
        /// <summary>
        /// 表的编码
        /// 货串上的顺序
        /// </summary>
        public int serialNo { get; set; }
        /// <summary>
        /// 子母件编号
        /// </summary>
        public int subLineCode { get; set; }
        /// <summary>
        /// 码单编号
        /// </summary>
        public int packageNo { get; set; }
        /// <summary>
        /// 客户流水
        /// </summary>
        public int custSerialNumber { get; set; }
        /// <summary>
        /// 货品编码
        /// </summary>
        public string productCode { get; set; }
        /// <summary>
        /// 货道编码
        /// </summary>
        public string channelCode { get; set; }
        /// <summary>
        /// 分拨顺序（创建分拨区和动态线路时已经排序了）
        /// 备注：切割订单细化到签、件（排序）。货架区和备货区同一线路，一个袋子。电子标签上表示码单号、分拨顺序、货主标记名、标签号/件数。
        /// </summary>
        public int sequence { get; set; }
        /// <summary>
        /// 标签件数
        /// </summary>
        public int qty { get; set; }
        /// <summary>
        /// 货品名称
        /// </summary>
        public string productName { get; set; }
        /// <summary>
        /// 标签状态
        /// </summary>
        public int state { get; set; }

        /// <summary>
        /// 标签状态描述
        /// </summary>
        public EmTagState EmState => EmDomainHelper.GetEmTagStateByInt(state);

    }
}
