namespace Com.Sorting.Domain
{
    /// <summary>
    /// 码单明细
    /// </summary>
    public class packageDet
    {
        /// <summary>
        /// 货串上的顺序
        /// </summary>
        public int serialNo { get; set; }
        /// <summary>
        /// 客户编码
        /// </summary>
        public string custCode { get; set; }
        /// <summary>
        /// 货品编码
        /// </summary>
        public string productCode { get; set; }
        /// <summary>
        /// 货道编码
        /// </summary>
        public string channelCode { get; set; }
        /// <summary>
        /// 标签件数
        /// </summary>
        public int qty { get; set; }
        /// <summary>
        /// 分拨顺序，取订单中的顺序
        /// </summary>
        public int sequence { get; set; }
        /// <summary>
        /// 袋子层数(不确定)
        /// </summary>
        public int layerNo { get; set; }
        /// <summary>
        /// 打包站号
        /// </summary>
        public int packageStationNo { get; set; }
        /// <summary>
        /// 货品高
        /// </summary>
        public int productHeight { get; set; }
        /// <summary>
        /// 货品宽
        /// </summary>
        public int productWidth { get; set; }
        /// <summary>
        /// 货品长
        /// </summary>
        public int productLength { get; set; }
    }
}
