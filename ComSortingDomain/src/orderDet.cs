namespace Com.Sorting.Domain
{
    /// <summary>
    /// 订单明细
    /// </summary>
    public class orderDet
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int serialNo { get; set; }
        /// <summary>
        /// 子母件编号
        /// </summary>
        public int subLineCode { get; set; }
        /// <summary>
        /// 件数
        /// </summary>
        public int qty { get; set; }
        /// <summary>
        /// 货品编码
        /// </summary>
        public string productCode { get; set; }
        /// <summary>
        /// 货品名称
        /// </summary>
        public string productName { get; set; }
        /// <summary>
        /// 货道编码
        /// </summary>
        public string channelCode { get; set; }
        /// <summary>
        /// 货道出口号 
        /// </summary>
        public int mcsDownNo { get; set; }

        /// <summary>
        /// 长
        /// </summary>
        public int length { get; set; }
        /// <summary>
        /// 宽
        /// </summary>
        public int width { get; set; }
        /// <summary>
        /// 高  
        /// </summary>
        public int height { get; set; }
        /// <summary>
        /// 客户编码
        /// </summary>
        public string custCode { get; set; }
    }
}
