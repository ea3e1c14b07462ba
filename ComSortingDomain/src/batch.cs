/*
 * Current sorting batch as stored in the database. IBatchRepo.Get returns the unfinished batch,
 * and UpdateEndSort writes it back once sorting ends.
 */
using System;

namespace Com.Sorting.Domain
{
    /// <summary>
    /// 当前作业批次，应该从下发的订单数据自动取，分拣完成结束
    /// </summary>
    public class batch
    {
        public string id { get; set; }
        public string orderDate { get; set; }
        /// <summary>
        /// 线路号
        /// </summary>
        public int lineCode { get; set; }
        /// <summary>
        /// 批次编号
        /// </summary>
        public string batchCode { get; set; }
        /// <summary>
        /// 客户数量
        /// </summary>
        public int custNum { get; set; }
        /// <summary>
        /// 是否结束
        /// </summary>
        public int state { get; set; }
        /// <summary>
        /// 件数
        /// </summary>
        public int qty { get; set; }
        /// <summary>
        /// This is nullable, so a missing start or end time reads as null rather than
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? beginTm { get; set; }
        public DateTime? endTm { get; set; }
        /// <summary>
        /// The fault, pause and sort durations and the two efficiency figures are plain ints; this
        /// class does not fix their units.
        /// </summary>
        public int faultTm { get; set; }
        public int pauseTm { get; set; }
        public int sortTm { get; set; }
        public int avgEfficency { get; set; }
        public int sortEfficency { get; set; }
        
    }
}
