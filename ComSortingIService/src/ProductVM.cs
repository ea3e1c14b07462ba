namespace Com.Sorting.IService
{
    /// <summary>
    /// Product row passed to UpdateProduct. Length, width and height are whole integers, so they
    /// hold no fractions.
    /// </summary>
    public class ProductVM
    {
        public string id { get; set; }
        /// <summary>
        /// 商品代码
        /// </summary>
        public string productCode { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string productName { get; set; }
        /// <summary>
        /// 长
        /// </summary>
        public int productLength { get; set; }
        /// <summary>
        /// 宽
        /// </summary>
        public int productWidth {get;set;}
        /// <summary>
        /// 高
        /// </summary>
        public int productHeight {get;set;}

    }
}
