using Com.Common;
using System;

namespace Com.Sorting.Device
{
    /// <summary>
    /// Plc数据项描述
    /// </summary>
    public class PlcDataDescribe
    {
        /// <summary>
        /// 数据项名
        /// </summary>
        [XmlFiled]
        public String ItemName { get; set; }

        /// <summary>
        /// 起始位
        /// </summary>
        [XmlFiled]
        public Int32 BeginIndex { get; set; }

        /// <summary>
        /// 长度
        /// </summary>
        [XmlFiled]
        public Int32 DataLength { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        public Int32[] Data { get; set; }
    }
}
