using System;

namespace Com.Sorting.Domain {
    /// <summary>
    /// 设备告警记录
    /// </summary>
    public class deviceRecord {
        /// <summary>
        /// id is the key UpdateFaultRecord takes to mark this alarm as recovered.
        /// </summary>
        public string id { get; set; }
        public string batchId { get; set; }
        /// <summary>
        /// 设备编码，目前只有四个
        /// B10011、B10012、B10020（分拣模块）、B10030（分播模块）
        /// </summary>
        public string deviceName { get; set; }
        public string deviceType { get; set; }
        /// <summary>
        /// 状态编码
        /// </summary>
        public string statusCode { get; set; }
        /// <summary>
        /// 状态名称
        /// </summary>
        public string statusName { get; set; }
        /// <summary>
        /// 状态类型
        /// 1故障，2暂停，3待人工补料
        /// </summary>
        public int statusType { get; set; }
        public int isAffectInt { get; set; }
        /// <summary>
        /// Both times are nullable, so readers must handle a missing start or end.
        /// </summary>
        public DateTime? happenTm { get; set; }
        public DateTime? endTm { get; set; }
    }
}
