using Com.Common;
using System;
using System.Collections.Generic;

namespace Com.Sorting.Device
{
    /// <summary>
    /// Implements IEvent directly, so unlike DeviceEvent subclasses it carries no PlcIndex or
    /// LineCode.
    /// </summary>
    public class DownTaskEvent:IEvent
    {
        /// <summary>
        /// 设备编码
        /// </summary>
        public String DeviceCode { get; set; }

        /// <summary>
        /// 是否可下发
        /// </summary>
        public Boolean IsCanDownTask { get; set; }

        /// <summary>
        /// 完成格口
        /// </summary>
        public Int32 DownFinishNo { get; set; }

        /// <summary>
        /// 是否异常
        /// </summary>
        public Boolean IsTagLine { get; set; }

        /// <summary>
        /// 拣货皮带机完成格口
        /// </summary>
        public Int32 PickTagBeltFinishNo { get; set; }

        /// <summary>
        /// 子线
        /// </summary>
        public List<Int32> SubLineList
        {
            get
            {
                //异常格口  sp异常格口
                if (IsTagLine)
                {
                    return new List<int> { 3 };
                }

                return new List<int> { 1, 2 };
            }
        }

    }
}
