using Com.Common;
using System;

namespace Com.Sorting.IService
{
    /// <summary>
    /// One status or alarm record for a device in a batch. statusType, happenTM and endTM are
    /// nullable, so a missing database value maps to null rather than 0 or DateTime.MinValue.
    /// </summary>
    public class DeviceStatusVM
    {
        /// <summary>
        /// 任务批次号
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string batchId { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string deviceName { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string deviceType { get; set; }
        /// <summary>
        /// 状态代码
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string statusCode { get; set; }
        /// <summary>
        /// 状态名称
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public string statusName { get; set; }
        /// <summary>
        /// 1报警，0状态
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public int? statusType { get; set; }
        /// <summary>
        /// 发生时间
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public DateTime? happenTM { get; set; }
        /// <summary>
        /// 停止时间
        /// </summary>
        [Com.Common.DbFiledAttribute]
        public DateTime? endTM { get; set; }
    }
}
