using Com.Common;
using System;

namespace Com.Sorting.Device
{
    /// <summary>
    /// 封箱事件
    /// </summary>
    public class PackageEvent: DeviceEvent
    {
        /// <summary>
        /// 格口
        /// </summary>
        public Int32 PackageFinishNo { get; set; }

        /// <summary>
        /// 是否可封箱
        /// </summary>
        public Boolean IsCanPackage { get; set; }
    }

}
