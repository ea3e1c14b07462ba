using Com.Common;
using System;
using System.Linq;

namespace Com.Sorting.Device
{
    public class ChannelDevice : PlcDevice
    {
        #region 公共属性

        /// <summary>
        /// Ip
        /// </summary>
        [XmlFiled]
        public String IP { get; set; }

        /// <summary>
        /// 乒落格口
        /// </summary>
        [XmlFiled]
        public Int32 LedPingNo { get; set; }

        /// <summary>
        /// 是否需要发送
        /// </summary>
        [XmlFiled]
        public Int32 IsNeedSendInt { get; set; }
        /// <summary>
        /// 是否需要发送
        /// </summary>
        public Boolean IsNeedSend
        {
            get
            {
                return IsNeedSendInt == 1;
            }
        }

        /// <summary>
        /// LED显示类型
        /// </summary>
        [XmlFiled]
        public String LedShowType { get; set; }   //订单完成数量还是未完成数量

        /// <summary>
        /// 当前订单号
        /// </summary>
        [PlcFiled]
        public Int32 NoOutOrder { get; set; }

        /// <summary>
        /// 当前订单总数
        /// </summary>
        [PlcFiled]
        public Int32 NoOutOrderQty { get; set; }

        /// <summary>
        /// 出口剩余量
        /// </summary>
        [PlcFiled]
        public Int32 NoOutQty { get; set; }
        /// <summary>
        /// 已分拣量
        /// </summary>
        public Int32 OutedQty
        {
            get
            {
                // Quantity already out for the current order; a total of 20 with 5 remaining gives
                // 15.
                return NoOutOrderQty - NoOutQty;
            }
        }

        /// <summary>
        /// 正在执行量
        /// </summary>
        [PlcFiled]
        public Int32 ExecuteQty { get; set; }

        /// <summary>
        /// 分拣量
        /// </summary>
        public Int32 SortQty { get; set; } = 0;

        /// <summary>
        /// 未分拣量
        /// </summary>
        public Int32 NoSortQty { get; set; } = 0;

        /// <summary>
        /// 夹烟产品代码
        /// </summary>
        public String ProductCode { get; set; }

        /// <summary>
        /// 夹烟产品名称
        /// </summary>
        public String ProductName { get; set; }

        /// <summary>
        /// LED显示产品名称
        /// </summary>
        public String LedProductName { get; set; }

        /// <summary>
        /// 显示位置
        /// </summary>
        public Int32 Pos
        {
            get
            {
                // Even LedPingNo maps to position 0 and odd to 1, so 7 gives 1.
                return LedPingNo % 2;
            }
        }


        #endregion

        protected override void DoDeviceSpecialQuery()
        {
            if (IsNeedSend)
            { 
                // The flag is set by DoStatusSpecial during the status step of this same pass. Only
                // a pass with a recorded status change gets here, once per such pass.
                if (isSendLedOperate)
                {
                    //组装事件参数
                    ModbusLedEvent evt = new ModbusLedEvent
                    {
                        Ip = this.IP,
                        ChannelNo = (Int16)this.LedPingNo,
                        Pos = Pos,
                        ProductName = LedProductName,
                        NoSortQty = -1,
                        TotalQty = -1
                    };

                   
                    //设备故障
                    if (StatusInfos.Where(x => x.StatusType == StatusType.DeviceFault && x.Status).Any())
                    {
                        // With several active fault statuses, the one with the lowest Priority
                        // value replaces the product name.
                        evt.ProductName = StatusInfos.Where(x => x.StatusType == StatusType.DeviceFault && x.Status).OrderBy(x=>x.Priority).First().Name;
                    }

                    // Cleared after building, so the next build waits for another recorded status
                    // change.
                    isSendLedOperate = false;

                    EventBus.Instance.Publish(evt);
                }
            }
        }

        private Boolean isSendLedOperate=false;
        protected override void DoStatusSpecial(StatusDescribe s)
        {
            // Called only when a recorded status changes, in either direction.
            isSendLedOperate = true;
        }
    }
}
