/*
 * Holds line-level sorting figures (order totals, times, efficiencies and the current path) and
 * formats them as display strings. These figures are plain properties set from outside; the common
 * PLC step fills only properties named in FiledInfos. The special query publishes an
 * EfficencyEvent on the first pass, and after that whenever EffiencyRefreshTime seconds have
 * passed since the last refresh.
 */
using Com.Common;
using Com.Sorting.Param;
using System;

namespace Com.Sorting.Device
{
    /// <summary>
    /// 分拣设备状态
    /// </summary>
    public class SortStatusDevice: PlcDevice
    {
        #region 公共属性

        /// <summary>
        /// 订单日期
        /// </summary>
        public String OrderDate { get; set; }

        /// <summary>
        /// 批次
        /// </summary>
        public String BatchCode { get; set; }

        /// <summary>
        /// 分拣时间
        /// </summary>
        public Int32 SortTm { get; set; }

        /// <summary>
        /// 故障时间
        /// </summary>
        public Int32 FaultTm { get; set; }

        /// <summary>
        /// 停止时间
        /// </summary>
        public Int32 PauseTm { get; set; }

        /// <summary>
        /// 分拣订单总数
        /// </summary>
        public Int32 SortQty { get; set; }

        /// <summary>
        /// 未分拣订单数
        /// </summary>
        public Int32 NoSortQty { get; set; }

        /// <summary>
        /// 已分拣订单数
        /// </summary>
        public Int32 SortedQty { get; set; }

        /// <summary>
        /// 分拣进度
        /// </summary>
        public Double SortProgress
        {
            get
            {
                // Guards the division, so a zero or negative total gives 0.
                if (SortQty <= 0)
                {
                    return 0;
                }
                // Percentage of SortedQty in SortQty, rounded to two decimals. For example, 37 of
                // 120 gives 37 / 1.2 = 30.83. Dividing by 100.0 keeps the arithmetic in floating
                // point.
                return Math.Round(SortedQty / (SortQty / 100.0), 2);
            }
        }

         /// <summary>
         /// 平均效率
         /// </summary>
        public Int32 AvgEfficency { get; set; }

        /// <summary>
        /// 实时效率
        /// </summary>
        public Int32 SortEfficency { get; set; }


        /// <summary>
        /// 通道名称
        /// </summary>
        public String PathName { get; set; }

        /// <summary>
        /// 通道应分量
        /// </summary>
        public Int32 PathSortQty { get; set; }

        /// <summary>
        /// 通道分拣量量
        /// </summary>
        public Int32 PathSortedQty { get; set; }

        /// <summary>
        /// 通道分拣情况
        /// </summary>
        public String PathSortStr
        {
            get
            {
                // Sorted count first, then the total; 12 sorted of 40 gives "12 / 40".
                return $"{ PathSortedQty } / { PathSortQty}";
            }
        }

        /// <summary>
        /// 平均效率描述
        /// </summary>
        public String AvgEfficencyStr
        {
            get
            {
                // The unit is orders per hour, and the number is shown as stored.
                return $"{AvgEfficency} 条/小时";
            }
        }

        /// <summary>
        /// 实时效率描述
        /// </summary>
        public String SortEfficencyStr
        {
            get
            {
                return $"{ SortEfficency} 条/小时";
            }
        }

        /// <summary>
        /// 分拣进度描述
        /// </summary>
        public String SortProgressStr
        {
            get 
            {
                // Uses the rounded value from SortProgress, for example "30.83%".
                return $"{ SortProgress }%";
            }   
        }

        /// <summary>
        /// 分拣时间描述
        /// </summary>
        public String SortTmStr
        {
            get
            {
                // Times are shown as whole minutes.
                return $"{ SortTm} 分钟";
            }
        }

        /// <summary>
        /// 故障时间描述
        /// </summary>
        public String FaultTmStr
        {
            get
            {
                return $"{ FaultTm} 分钟";
            }
        }

        /// <summary>
        /// 暂停时间描述
        /// </summary>
        public String PasueTmStr
        {
            get
            {
                return $"{ PauseTm} 分钟";
            }
        }

        #endregion

        #region 配置属性

        /// <summary>
        /// 效率刷新时间间隔
        /// </summary>
        [XmlFiled]
        public Int32 EffiencyRefreshTime { get; set; }


        #endregion
         

        #region 业务逻辑

        /// <summary>
        /// 第一次执行标志
        /// </summary>
        private Boolean isFirst = true;

        /// <summary>
        /// 上次效率刷新时间记录
        /// </summary>
        private DateTime lastEffiencyTm = DateTime.Now;

        /// <summary>
        /// 执行业务
        /// </summary>
        protected override void DoDeviceSpecialQuery()
        {
            //刷新效率
            if (DateTime.Now.Subtract(this.lastEffiencyTm).TotalSeconds >= this.EffiencyRefreshTime || isFirst)
            {
                // On the first pass the timestamp is not reset, so it keeps the construction time.
                // If the first pass comes more than EffiencyRefreshTime seconds after
                // construction, the second pass refreshes again at once.
                if(!isFirst)
                this.lastEffiencyTm = DateTime.Now;

                // IsFirst lets subscribers tell the initial refresh apart from the periodic ones.
                EventBus.Instance.Publish(new EfficencyEvent() 
                {
                    DeviceCode = Code,
                    IsFirst = isFirst
                });

                // Cleared after publishing. With an EffiencyRefreshTime of 0 or less, every pass
                // publishes.
                isFirst = false;
            }
        }

        #endregion
    }
}
