namespace Com.Sorting.DeviceHander
{
    /// <summary>
    /// Holds the values written to the PLC for one down task: per-sub-line and merger quantity
    /// arrays, package number and total.
    /// </summary>
    class DownTaskWritePlcVm
    {
        /// <summary>
        /// 序列号
        /// </summary>
        public int TaskNo { get; set; }

        /// <summary>
        /// 打包号
        /// </summary>
        public int PackageNo{get;set;}

        /// <summary>
        /// 子线1下架数量数组
        /// </summary>
        public short[] SubLine1QtyArray { get; set; }

        /// <summary>
        /// 子线2下架数量数组
        /// </summary>
        public short[] SubLine2QtyArray { get; set; }

        /// <summary>
        /// 合流下架数量数组
        /// </summary>
        public short[] MergerQtyArray { get; set; }

        /// <summary>
        /// 总下架数量
        /// </summary>
        public int TotalQty { get; set; }
    }
}
