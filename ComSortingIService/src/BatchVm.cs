/*
 * Describes one task batch as listed by IDownDataService.GetBatchData: its id, order date as text,
 * line code, batch code and quantity.
 */
namespace Com.Sorting.IService
{
    public class BatchVm
    {
        public string id { get; set; }
        /// <summary>
        /// 订单日期
        /// </summary>
        public string orderDate { get; set; }
        /// <summary>
        /// 产线代码
        /// </summary>
        public int lineCode { get; set; }
        public string batchCode { get; set; }
        public int qty {get;set;}
    }
}
