using Com.Common;
using System;
using System.Collections.Generic;

namespace Com.Sorting.Device
{
    /// <summary>
    /// Sublines is the device's sorted sub-line list at the moment the order number changed.
    /// </summary>
    public class OnePerOrderEvent: DeviceEvent
    {
        /// <summary>
        /// 订单类型
        /// </summary>
        public OnePerOrderTypeEm OrderType { get; set; }

        /// <summary>
        /// OnePer单号
        /// </summary>
        public Int32 OnePerOrder { get; set; }

        /// <summary>
        /// 子线
        /// </summary>
        public List<Int32> Sublines { get;set; }
      

        /// <summary>
        /// 是否包含异形线
        /// </summary>
        public Boolean IsContainTagLine { get; set; }
    }

    /// <summary>
    /// 效率刷新事件
    /// </summary>
    public class EfficencyEvent : DeviceEvent
    {
        /// <summary>
        /// True only on the first efficiency event a given SortStatusDevice publishes.
        /// </summary>
        public Boolean IsFirst { get; set; }
    }

}
