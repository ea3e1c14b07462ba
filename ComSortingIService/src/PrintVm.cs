using Com.Common;

namespace Com.Sorting.IService
{
    /// <summary>
    /// Order and customer fields used for printing within a batch. All values are strings, and each
    /// carries DbFiledAttribute like the other database-mapped models.
    /// </summary>
    public class PrintVm
    {
        /// <summary>
        /// 任务批次号
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string batchId { get; set; }
        /// <summary>
        /// 客户单号
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string orderCode { get; set; }
        /// <summary>
        /// 客户代码
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string custCode { get; set; }
        /// <summary>
        /// 客户名称
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string custName { get; set; }
        /// <summary>
        /// 路径代码
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string pathCode { get; set; }
        /// <summary>
        /// 路径名称
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string pathName { get; set; }
    }
}
