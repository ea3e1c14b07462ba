/*
 * Row shape for one tag record: batch, id, line number, customer pipeline order, product and
 * state, every property marked with DbFiledAttribute. IQueryService.UpdateTagInfo takes a list of
 * these.
 */
using Com.Common;

namespace Com.Sorting.IService
{
    public class TagInfoVM
    {
        /// <summary>
        /// 任务批次号
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string batchId { get; set; }
        /// <summary>
        /// id has no description; the nullable ints below let a missing database value stay null
        /// rather than becoming zero.
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string id { get; set; }
        /// <summary>
        /// 行号
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public int? serialNo { get; set; }
        /// <summary>
        /// 客户流水线序
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public int? custSerialNumber {get;set;}
        /// <summary>
        /// 商品代码
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string productCode { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string productName { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public int? state { get; set; }
    }
}
