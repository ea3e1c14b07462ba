using Com.Common;
using Com.Sorting.Param;
using System;

namespace Com.Sorting.Device
{
    /// <summary>
    /// 状态描述类
    /// </summary>
    public class StatusDescribe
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
        /// Plc状态项名
        /// </summary>
        [XmlFiled]
        public String PlcItemName { get; set; }

        /// <summary>
        /// 优先级
        /// </summary>
        [XmlFiled]
        public Int32 Priority { get; set; }

        /// <summary>
        /// 索引
        /// </summary>
        [XmlFiled]
        public Int32 Index { get; set; }

        /// <summary>
        /// 是否位读取
        /// </summary>
        [XmlFiled]
        public Int32 IsByteInt { get; set; } = 0;

        /// <summary>
        /// 字节索引
        /// </summary>
        [XmlFiled]
        public Int32 ByteIndex { get; set; } = 0;

        /// <summary>
        /// 所属状态类型
        /// </summary>
        [XmlFiled]
        public Int32 StatusTypeInt { get; set; } = 0;       //对应StatusType


        /// <summary>
        /// 是否记录
        /// </summary>
        [XmlFiled]
        public Int32 IsNeedRecordInt { get; set; } = 0;     //默认不记录

        /// <summary>
        /// Any positive IsNeedRecordInt turns recording on. Only status changes of recorded entries
        /// are published.
        /// </summary>
        public Boolean IsNeedRecord
        {
            get
            {
                return IsNeedRecordInt > 0;
            }
        }

        /// <summary>
        /// 是否影响实际状态
        /// </summary>
        [XmlFiled]
        public Int32 IsAffectInt { get; set; } = 0;     //默认不影响

        /// <summary>
        /// 是否按字节读取
        /// </summary>
        public Boolean IsByte
        {
            get
            {
                // Only exactly 1 selects bit mode; any other value reads the whole word.
                return IsByteInt == 1;
            }
        }

        /// <summary>
        /// 值
        /// </summary>
        public Boolean Status
        {
            get
            {
                if (IsByte)
                {
                    // ByteIndex counts bits from 1. Value 6 (binary 110) with ByteIndex 2 gives (6
                    // >> 1) & 1 = 1, which is true; ByteIndex 1 gives false.
                    return (((this.Value >> (ByteIndex - 1)) & 0x1) == 1);
                }
                else
                {
                    // In word mode any positive value is true, and zero or negative is false.
                    return (this.Value > 0);
                }
            }
        }

        /// <summary>
        /// 状态类型
        /// </summary>
        public StatusType StatusType
        {
            get
            {
                // Unchecked cast, so an integer with no matching StatusType member still converts.
                return (StatusType)StatusTypeInt;
            }
        }

        /// <summary>
        /// 值
        /// </summary>
        public Int32 Value { get; set; } = 0;

        /// <summary>
        /// 上次值
        /// </summary>
        public Boolean LastStatus { get; set; }
    }


    /// <summary>
    /// 设备状态变化事件
    /// </summary>
    public class DeviceStatusEvent: DeviceEvent
    {
        /// <summary>
        /// 设备名称
        /// </summary>
        public String DeviceName { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public String DeviceType { get; set; }

        /// <summary>
        /// 状态码
        /// </summary>
        public String StatusCode { get; set; }

        /// <summary>
        /// 状态名称
        /// </summary>
        public String StatusName { get; set; }

        /// <summary>
        /// 状态类型int值
        /// </summary>
        public Int32 StatusTypeInt { get; set; }

        /// <summary>
        /// 是否影响实际状态int值
        /// </summary>
        public Int32 IsAffectInt { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public Boolean Status { get; set; }
    }
}
