using System.Collections.Generic;

namespace Com.Sorting.Domain {
    /// <summary>
    /// 分拨订单
    /// </summary>
    public class orderMas {
        /// <summary>
        /// 订单编号
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 订单编码
        /// </summary>
        public string orderCode { get; set; }
        /// <summary>
        /// 货串上的顺序号
        /// </summary>
        public int serialNo { get; set; }
        /// <summary>
        /// 线路编码
        /// </summary>
        public string pathCode { get; set; }
        /// <summary>
        /// 在线路中的顺序编号
        /// </summary>
        public int pathSequence { get; set; }
        /// <summary>
        /// pathIndex and pathSequence are separate fields, and nothing here ties them together;
        /// keep them apart when mapping.
        /// </summary>
        public int pathIndex { get; set; }
        /// <summary>
        /// pathName repeats the name held on path for this pathCode. dets below has no initializer,
        /// so it stays null until assigned; check it before iterating.
        /// </summary>
        public string pathName { get; set; }
        /// <summary>
        /// 客户编码
        /// </summary>
        public string custCode { get; set; }
        /// <summary>
        /// 客户姓名
        /// </summary>
        public string custName { get; set; }
        /// <summary>
        /// 客户流水号（创建动态线路时生成一条客户数据）
        /// </summary>
        public int custSerialNumber { get; set; }
        /// <summary>
        /// 在客户中的顺序编号
        /// </summary>
        public int custSequence { get; set; }
        /// <summary>
        /// 子母件编号
        /// </summary>
        public int subLineCode { get; set; }
        /// <summary>
        /// 子母件数（默认=1）。
        /// </summary>
        public int subLineQty { get; set; }
        /// <summary>
        /// 整单件数
        /// </summary>
        public int totalQty { get; set; }
        /// <summary>
        /// 出货口号（=subLineCode）。
        /// </summary>
        public int exportNo { get; set; }
        /// <summary>
        /// 分拨顺序
        /// </summary>
        public int sortSequence { get; set; }
        /// <summary>
        /// 订单状态
        /// </summary>
        public int state { get; set; }
        /// <summary>
        /// 合并标志
        /// 0：不合并；1：合并。
        /// </summary>
        public int mergeFlag { get; set; }
        /// <summary>
        /// 订单明细
        /// </summary>
        public List<orderDet> dets { get; set; }

    }
}
