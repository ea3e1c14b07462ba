/*
 * Plain data holder for per-device status statistics: device name and type, a status code and
 * name, how often it occurred, and total durations stored as doubles with no unit fixed here.
 */
using Com.Common;

namespace Com.Sorting.IService
{
    public class DeviceStaticsVM
    {
        public string deviceName { get; set; }
        public string deviceType { get; set; }
        public string statusCode { get; set; }
        public string statusName { get; set; }
        /// <summary>
        /// 次数
        /// </summary>
        public int count { get; set; }
        /// <summary>
        /// 时长
        /// </summary>
        public double totalTM { get; set; }
        /// <summary>
        /// 设备时长
        /// </summary>
        public double deviceTotalTM { get; set; }
    }
}
