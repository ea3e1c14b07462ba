namespace Com.Sorting.IService
{
    /// <summary>
    /// One package at a sorting channel within a batch. No property carries DbFiledAttribute,
    /// unlike TagInfoVM and TaskMasVM. The rows are written back by UpdatePackageMas.
    /// </summary>
    public class PackageVm
    {
          public string id { get; set; }
        /// <summary>
        /// 任务批次号
        /// </summary>
        public string batchId { get; set; }
        /// <summary>
        /// 箱号
        /// </summary>
        public int? packageNo { get; set; }
        /// <summary>
        /// 道口号
        /// </summary>
        public string channelCode { get; set; }
        /// <summary>
        /// 状态：0：未分拣完成，1：已分拣完成
        /// </summary>
        public int? state { get; set; }
        /// <summary>
        /// 客户序号
        /// </summary>
        public int? exportNo { get; set; }
        /// <summary>
        /// 客户代码
        /// </summary>
        public string custCode { get; set; }
        /// <summary>
        /// 客户名称
        /// </summary>
        public string custName { get; set; }
        /// <summary>
        /// 路线代码
        /// </summary>
        public string pathCode { get; set; }
        /// <summary>
        /// 路线名称
        /// </summary>
        public string pathName { get; set; }
        /// <summary>
        /// 商品代码
        /// </summary>
        public string productCode { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string productName { get; set; }
        /// <summary>
        /// This is the only non-nullable number in this class, so an absent value reads as 0 rather
        /// than null.
        /// </summary>
        public int sequence { get; set; }
        /// <summary>
        /// 装箱工位号
        /// </summary>
        public int? packageStationNo { get; set; }
    }
}
