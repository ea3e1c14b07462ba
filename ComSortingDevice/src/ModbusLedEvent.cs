using System;
using Com.Common;

namespace Com.Sorting.Device
{
    /// <summary>
    /// modbus LED显示事件
    /// </summary>
    public class ModbusLedEvent : DeviceEvent
    {
        public String Ip { get; set; }

        /// <summary>
        /// LED位置
        /// </summary>
        public Int32 Pos { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public String ProductName { get;set; }

        /// <summary>
        /// 通道号
        /// </summary>
        public Int16 ChannelNo { get; set; }

        /// <summary>
        /// 总量
        /// </summary>
        public Int16 TotalQty { get; set; }

        /// <summary>
        /// 未分数量
        /// </summary>
        public Int16 NoSortQty { get; set; }

        /// <summary>
        /// Text for logs. Pos, ChannelNo, TotalQty and NoSortQty print as raw numbers, so a
        /// quantity of -1 appears as -1.
        /// </summary>
        public override string ToString()
        {
            return $"位置：{ Pos} 产品名称：{ProductName} 烟仓号：{ChannelNo} 总量：{TotalQty} 剩余量：{NoSortQty}";
        }
    }
}
