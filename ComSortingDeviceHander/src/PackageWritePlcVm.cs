namespace Com.Sorting.DeviceHander
{
    /// <summary>
    /// 要写入PLC的包装任务类
    /// </summary>
    public class PackageWritePlcVm
    {
        /// <summary>
        /// 包装号
        /// </summary>
        public short PackageNo { get; set; }

        #region 高台虚拟PLC设备

        /// <summary>
        /// 合计数量
        /// </summary>
        public short HeightTotalQty { get; set; }

        /// <summary>
        /// 第1层宽度
        /// </summary>
        public short HeightLayer1Width { get; set; }

        /// <summary>
        /// 第2层宽度
        /// </summary>
        public short HeightLayer2Width { get; set; }

        /// <summary>
        /// 第3层宽度
        /// </summary>
        public short HeightLayer3Width { get; set; }

        /// <summary>
        /// 第4层宽度
        /// </summary>
        public short HeightLayer4Width { get; set; }

        /// <summary>
        /// 第5层宽度
        /// </summary>
        public short HeightLayer5Width { get; set; }

        /// <summary>
        /// 第6层宽度
        /// </summary>
        public short HeightLayer6Width { get; set; }

        /// <summary>
        /// 第1层高度
        /// </summary>
        public short HeightLayer1Height { get; set; }

        /// <summary>
        /// 第2层高度
        /// </summary>
        public short HeightLayer2Height { get; set; }

        /// <summary>
        /// 第3层高度
        /// </summary>
        public short HeightLayer3Height { get; set; }

        /// <summary>
        /// 第4层高度
        /// </summary>
        public short HeightLayer4Height { get; set; }

        /// <summary>
        /// 第5层高度
        /// </summary>
        public short HeightLayer5Height { get; set; }

        /// <summary>
        /// 第6层高度
        /// </summary>
        public short HeightLayer6Height { get; set; }
        #endregion

        #region 低台虚拟Plc设备属性
        /// <summary>
        /// 低台总计数量
        /// </summary>
        public short LowTotalQty { get; set; }

        /// <summary>
        /// 低台宽度
        /// </summary>
        public short LowWidth { get; set; }

        /// <summary>
        /// 低台高度
        /// </summary>
        public short LowHeight { get; set; }
        #endregion
    }
}
