namespace Com.Sorting.Domain
{
    /// <summary>
    /// 货品对象
    /// </summary>
    public class product
    {
        /// <summary>
        /// id is the key UpdateProduct uses, and its width, height and length arguments follow the
        /// declaration order of the size fields below. order and orderDet name the same sizes
        /// without the product prefix.
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 货品编码
        /// </summary>
        public string productCode { get; set; }
        /// <summary>
        /// 货品名称
        /// </summary>
        public string productName { get; set; }

        /// <summary>
        /// 屏幕显示货品名称
        /// </summary>
        public string ledProductName { get; set; }

        /// <summary>
        /// 宽
        /// </summary>
        public int productWidth { get; set; }
        /// <summary>
        /// 高  
        /// </summary>
        public int productHeight { get; set; }
        /// <summary>
        /// 长
        /// </summary>
        public int productLength { get; set; }
        /// <summary>
        /// 件数
        /// </summary>
        public int qty { get; set; }
        /// <summary>
        /// 分拣件数
        /// </summary>
        public int prepareQty { get; set; }
        /// <summary>
        /// 配货量
        /// </summary>
        public int stockQty { get; set; }
        /// <summary>
        /// 静态摆放口
        /// </summary>
        public int jqty { get; set; }
        /// <summary>
        ///动态放置口
        /// </summary>
        public int stackQty { get; set; }
        /// <summary>
        /// 批次编号
        /// </summary>
        public string batchId { get; set; }
    }
}
