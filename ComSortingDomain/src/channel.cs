namespace Com.Sorting.Domain
{
    /// <summary>
    /// 货道对象
    /// </summary>
    public class channel
    {
        /// <summary>
        /// Note the capital I; the other classes here use lowercase id.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 货道编码
        /// </summary>
        public string channelCode { get; set; }
        /// <summary>
        /// 货品编码
        /// </summary>
        public string productCode { get; set; }
        public string productName { get; set; }
        /// <summary>
        /// Text for the LED screen, kept apart from productName; product carries the same pair of
        /// fields.
        /// </summary>
        public string ledProductName { get; set; }
        /// <summary>
        /// 上架量
        /// </summary>
        public int entryQty { get; set; }
        /// <summary>
        /// 缓存量
        /// </summary>
        public int stockQty { get; set; }
        /// <summary>
        /// 货道出库口号
        /// </summary>
        public int mcsDownNo { get; set; }
        /// <summary>
        /// 是否自动投货道(动态)，0否1是
        /// </summary>
        public int isDynamic { get; set; }
        /// <summary>
        /// DWS数量
        /// </summary>
        public int qty { get; set; }

    }
}
