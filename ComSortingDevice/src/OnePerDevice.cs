/*
 * Tracks the highest order number that the PLC reports as sent down for a set of sub-lines, and
 * announces each new value. OnePerOrder is filled by the common PLC field step. On every pass,
 * DoDeviceSpecialQuery compares it with the last value seen. When it has changed to a positive
 * number, the method publishes a OnePerOrderEvent carrying the parsed sub-lines and whether the
 * device includes the tag line.
 */
using Com.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace Com.Sorting.Device
{
    /// <summary>
    /// 订单情况
    /// </summary>
    public class OnePerDevice : PlcDevice
    {
        /// <summary>
        /// 包含的子线
        /// </summary>
        [XmlFiled]
        public String ContainSubLineStr { get; set; }

        /// <summary>
        /// 子线列表
        /// </summary>
        public List<Int32> SubLines
        {
            get {
                List<Int32> list = new List<int>();
                try
                {
                    if (!String.IsNullOrEmpty(this.ContainSubLineStr))
                    {
                        foreach (String line in this.ContainSubLineStr.Split(','))
                        {
                            // Empty pieces are skipped, so "2,,1" yields [1, 2] after sorting.
                            if (!String.IsNullOrEmpty(line))
                            {
                                list.Add(int.Parse(line));
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    // A piece that fails to parse ends parsing, but earlier numbers are kept.
                    Trace.Write($"执行{ MethodBase.GetCurrentMethod().DeclaringType.ToString()}方法，皮带机设备类，{Name}子线获取失败，原因：{ex.Message}", "error");
                }
                return list.OrderBy(x => x).ToList();
            }
        }

        /// <summary>
        /// 是否包含异形线
        /// </summary>
        [XmlFiled]
        public Int32 IsContainTagLineInt { get; set; } = 0;
        public Boolean IsContainTagLine
        {
            // Any positive configured value counts as true, not only 1.
            get { return IsContainTagLineInt > 0; }
        }

        /// <summary>
        /// 最大下发单号
        /// </summary>
        [PlcFiled]
        public Int32 OnePerOrder { get; set; }

        /// <summary>
        /// 上次OnePer单号
        /// </summary>
        private Int32 lastOnePerOrder { get; set; }


        /// <summary>
        /// Sp业务执行
        /// </summary>
        protected override void DoDeviceSpecialQuery()
        {
            // Zero or negative readings never publish and do not update the remembered value. So
            // if the reading drops from 5 to 0 and then returns to 5, nothing is published again.
            if (lastOnePerOrder != OnePerOrder && OnePerOrder > 0)
            {
                // The value is stored before publishing, so each distinct order number publishes
                // once. The first positive reading after start always publishes, because the
                // remembered value starts at 0.
                lastOnePerOrder = OnePerOrder;

                // SubLines is parsed again here, so the event gets its own new list.
                EventBus.Instance.Publish(new OnePerOrderEvent() 
                {
                     PlcIndex = this.PlcIndex,
                    Sublines = this.SubLines,
                    DeviceCode = this.Code,
                    OnePerOrder = this.OnePerOrder,
                    IsContainTagLine = this.IsContainTagLine,
                    OrderType=OnePerOrderTypeEm.Order
                });
            }

        }
    }
}
