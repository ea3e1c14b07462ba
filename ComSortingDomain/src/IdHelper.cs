using System;

namespace Com.Sorting.Domain
{
    /// <summary>
    /// 编号生成帮助类
    /// </summary>
    public static class IdHelper
    {
        /// <summary>
        /// 设置线路编号方便分拨生成唯一编码
        /// </summary>
        public static int LineCode { set; get; }

        /// <summary>
        /// 当前批次（创建订单或者暂停后继续再次设置）
        /// </summary>
        public static string BatchId { set; get; }


        /// <summary>
        /// 当前时间
        /// </summary>
        public static string DateTimeNow => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
    }
}
