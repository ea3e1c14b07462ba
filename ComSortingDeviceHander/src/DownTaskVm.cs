/*
 * Holds one down-shelf task as DownTaskRepo builds it: for each sub line, a map from down number
 * to quantity. SetChannelQtyArrayBySubLine copies one sub line's map into a caller's short array,
 * and TotalQty adds up the whole task.
 */
using System.Collections.Generic;
using System.Linq;

namespace Com.Sorting.DeviceHander
{
    /// <summary>
    /// 下架任务ViewModel
    /// </summary>
    class DownTaskVm
    {
        /// <summary>
        /// 获取或设置任务号
        /// </summary>
        public int TaskNo { get; set; }

        /// <summary>
        /// 获取或设置下位明细列表
        /// </summary>
        public List<DownTaskDetailVm> DetailList { get; set; }

        /// <summary>
        /// 通过子线体来设置 通道数量字段
        /// </summary>
        /// <param name="subLine"></param>
        public void SetChannelQtyArrayBySubLine(int subLine, short[] qtyArray)
        {
            // When there are no details, or none for the sub line, the array is left untouched.
            if (this.DetailList == null||this.DetailList.Count==0) { return; }
            DownTaskDetailVm detailVm = this.DetailList.FirstOrDefault(x => x.SubLineCode == subLine);
            if (detailVm == null)
            {
                return;
            }
            foreach (int mcsDownNo in detailVm.ChannelQtyMap.Keys)
            {
                // Down numbers are 1-based, so each key must lie between 1 and qtyArray.Length. A
                // map {1:4, 3:2} sets qtyArray[0]=4 and qtyArray[2]=2 and leaves the other slots
                // as they were.
                qtyArray[mcsDownNo - 1] = (short)detailVm.ChannelQtyMap[mcsDownNo];
            }
        }

        /// <summary>
        /// 当前任务中下架数量总和
        /// </summary>
        public short TotalQty
        {
            get
            {
                if (this.DetailList == null || this.DetailList.Count == 0) { return 0; }
                // Adds the quantities of all sub lines first, then casts the total to short.
                return (short)this.DetailList.Select(x => x.ChannelQtyMap.Values.Sum()).Sum();
            }
        }
    }

    /// <summary>
    /// 下架任务详细ViewModel
    /// </summary>
    class DownTaskDetailVm
    {
        /// <summary>
        /// Ims订单明细ID编码
        /// </summary>
        public string MasId { get; set; }

        /// <summary>
        /// 子线编码
        /// </summary>
        public int SubLineCode { get; set; }

        /// <summary>
        /// 通道数量字段(键:下位号,值:数量)
        /// </summary>
        public Dictionary<int, int> ChannelQtyMap { get; set; }
    }
}
