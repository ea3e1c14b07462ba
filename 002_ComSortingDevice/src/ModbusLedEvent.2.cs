using Com.Common;
using Com.Sorting.Param;
using System.Collections.Concurrent;

namespace Com.Sorting.Device
{
    /// <summary>
    /// 分拣道位置
    /// </summary>
    public enum EmChannelPos
    {
        /// <summary>
        /// Left is 1 and Right is 0, matching the Pos values that SendChannelLedInfo tests.
        /// </summary>
        Left = 1,
        Right = 0,
    }

    /// <summary>
    /// 分拣道给标签机发送的参数
    /// </summary>
    public class ModbusLedEvent
    {
        /// <summary>
        /// Lookup key into the manager's client map; it must equal the IP used in Connect.
        /// </summary>
        public string Ip { get; set; }
        /// <summary>
        /// 位置左1右0
        /// </summary>
        public int Pos { get; set; }
        /// <summary>
        /// 通道号
        /// </summary>
        public string ChannelNo { get; set; }
        /// <summary>
        /// 品名
        /// </summary>
        public string ProductName { get; set; }
        /// <summary>
        /// 总数量
        /// </summary>
        public short TotalQty { get; set; }
        /// <summary>
        /// 未分拣数量
        /// </summary>
        public short NoSortQty { get; set; }

        public override string ToString()
        {
            // Any Pos other than 1 prints as the right side, although a send writes nothing for
            // values other than 0 and 1.
            return $"位置{(Pos == 1?"左边":"右边")},通道号：{ChannelNo},品名：{ProductName},总数：{TotalQty},未分拣数量:{NoSortQty}";
        }
    }


    
}
