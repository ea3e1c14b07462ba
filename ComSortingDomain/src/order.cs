namespace Com.Sorting.Domain
{
    /// <summary>
    /// 订单对象 
    /// 必须是同一个批次单号
    /// 一个货串，一个订单，一个客户的，一个线路的，一个货品的
    /// 一个件数
    /// </summary>
    public class order
    {
        /// <summary>
        /// Flat row joining orderMas header fields (serialNo, pathCode, custCode, exportNo,
        /// sortSequence) with orderDet line fields (productCode, channelCode, mcsDownNo, sizes).
        /// Size fields are ints with no unit fixed here; product holds the same sizes as
        /// productLength, productWidth and productHeight. subLineCode values follow the list on
        /// subLine.
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 货串上顺序号
        /// </summary>
        public int serialNo { get; set; }
        /// <summary>
        /// 线路编码
        /// </summary>
        public string pathCode { get; set; }
        /// <summary>
        /// 订单编号
        /// </summary>
        public string orderCode { get; set; }
        /// <summary>
        /// 客户编码
        /// </summary>
        public string custCode { get; set; }

        /// <summary>
        /// 客户流水
        /// </summary>
        public int custSerialNumber { get; set; }
        /// <summary>
        /// 子母件编号
        /// </summary>
        public int subLineCode { get; set; }
        /// <summary>
        /// 子母件件数
        /// </summary>
        public int subLineQty { get; set; }
        /// <summary>
        /// 整单件数
        /// </summary>
        public int totalQty { get; set; }
        /// <summary>
        /// 出货口号
        /// </summary>
        public int exportNo { get; set; }
        /// <summary>
        /// 分拨顺序
        /// </summary>
        public int sortSequence { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public int state { get; set; }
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
        /// 货道
        /// </summary>
        public string channelCode { get; set; }
        /// <summary>
        /// 货道出口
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

    }
}
