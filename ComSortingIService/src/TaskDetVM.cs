namespace Com.Sorting.IService
{
    /// <summary>
    /// One detail line of a task: a product at a channel for a customer in a batch. These
    /// properties carry no DbFiledAttribute, unlike TaskMasVM.
    /// </summary>
    public class TaskDetVM
    {
          /// <summary>
        /// 任务批次号
        /// </summary>
        public string batchId { get; set; }
        /// <summary>
        /// 行号
        /// </summary>
        public int? serialNo { get; set; }
        /// <summary>
        /// 产线顺序
        /// </summary>
        public int? subLineCode { get; set; }
        /// <summary>
        /// 道口代码
        /// </summary>
        public string channelCode { get; set; }
        /// <summary>
        /// 商品通用码
        /// </summary>
        public string productCode { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string productName { get; set; }
        /// <summary>
        /// 路线号
        /// </summary>
        public string pathCode { get; set; }
        /// <summary>
        /// 客户代码
        /// </summary>
        public string custCode { get; set; }

        
    }
}
