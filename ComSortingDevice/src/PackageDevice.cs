/*
 * Boxing device that, after each common PLC read, publishes a PackageEvent. The event carries the
 * device's PLC index, whether CanPackageFlag equals 1, and the number of the chute whose boxing
 * finished.
 */
using Com.Common;
using System;

namespace Com.Sorting.Device
{
    /// <summary>
    /// 封箱设备
    /// </summary>
    public class PackageDevice: PlcDevice
    {
        /// <summary>
        /// 可封箱标记
        /// </summary>
        [PlcFiled]
        public Int32 CanPackageFlag { get; set; } = 0;

        /// <summary>
        /// 完成封箱格口号
        /// </summary>
        [PlcFiled]
        public Int32 PackageFinishNo { get; set; }

        protected override void DoDeviceSpecialQuery()
        {
            // The event is published on every pass regardless of change. Any flag value other than
            // 1 reports not ready.
            EventBus.Instance.Publish(new PackageEvent() 
            {
                 PlcIndex =this.PlcIndex,
                 IsCanPackage = this.CanPackageFlag==1,
                 PackageFinishNo = this.PackageFinishNo
            });
        }
    }
}
