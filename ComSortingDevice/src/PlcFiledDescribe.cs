using Com.Common;
using System;

namespace Com.Sorting.Device
{
    /// <summary>
    /// Plc字段描述
    /// </summary>
    public class PlcFiledDescribe
    {
        /// <summary>
        /// 编码
        /// </summary>
        [XmlFiled]
        public String Code { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [XmlFiled]
        public String Name { get; set; }

        /// <summary>
        /// PLC对应数据名
        /// </summary>
        [XmlFiled]
        public String PlcItemName { get; set; }

        /// <summary>
        /// 索引
        /// </summary>
        [XmlFiled]
        public Int32 Index { get; set; } = 0;

        /// <summary>
        /// 值
        /// </summary>
        public Int32 Value { get; set; }

        /// <summary>
        /// 是否有值
        /// </summary>
        public Boolean Status
        {
            get 
            {
                // Only positive readings count as set; zero and negative values report false.
                // Value holds the element at Index within the matching PLC item's data.
                return Value > 0;
            }
        }
    }
}
