using Com.Common;

namespace Com.Sorting.IService
{
    /// <summary>
    /// Task header for one customer in a batch, sent back by UpdateTaskMas. state is 0 while
    /// sorting is unfinished and 1 when it is done. The numeric fields are nullable, so check them
    /// before doing arithmetic.
    /// </summary>
    public class TaskMasVM
    {
        /// <summary>
        /// 任务批次号
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string batchId { get; set; }
        /// <summary>
        /// Row identifier, distinct from both batchId and serialNo.
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string id { get; set; }
        /// <summary>
        /// 行号
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public int? serialNo { get; set; }
        /// <summary>
        /// 产线顺序
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public int? subLineCode { get; set; }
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
        /// 路线号
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string pathCode { get; set; }
        /// <summary>
        /// 路线名称
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string pathName { get; set; }
        /// <summary>
        /// 总数量
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public int? totalQty { get; set; }
        /// <summary>
        /// 导出序号
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public int? exportNo { get; set; }
        /// <summary>
        /// 任务状态,0：未分拣完，1：已分拣完成
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public int? state { get; set; }
    }
}
