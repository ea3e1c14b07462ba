namespace Com.Sorting.Domain
{
    /// <summary>
    /// 码单
    /// </summary>
    public class PackageMas
    {
        /// <summary>
        /// 编号，以分拨顺序为单位
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 打包箱的标签序号
        /// </summary>
        public int packageNo { get; set; }
        /// <summary>
        /// 标签数量
        /// </summary>
        public int qty { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public int state { get; set; }
        /// <summary>
        /// 分拨顺序
        /// </summary>
        public int sequence { get; set; }
        /// <summary>
        /// 打包站号
        /// </summary>
        public int station { get; set; }
    }
}
