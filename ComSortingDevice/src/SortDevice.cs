/*
 * Runs the background loop that feeds the logical devices in AllDevices. A pass runs when
 * IsCanQuery is set and the database and both PLC connections are up. It reads all PLC data once
 * as named arrays, copies each device's configured slices into its PlcDataDescribe entries, and
 * then calls that device's DoDeviceQuery. isQueryFinish is false while a pass is in progress, and
 * the loop waits between passes.
 */
using Com.Common;
using Com.Sorting.Param;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Com.Sorting.Device
{
    /// <summary>
    /// 分拣设备
    /// </summary>
    public class SortDevice: IntegrateDevice
    {
        #region 公共属性

        /// <summary>
        /// 设备单例
        /// </summary>
        public static SortDevice Instance
        {
            get { return CommonHelper.CreateSingleInstance<SortDevice>(); }
        }

        /// <summary>
        /// 所有设备
        /// </summary>
        public List<BaseDevice> AllDevices { get; set; }

        #endregion

        #region 私有方法

        /// <summary>
        /// 执行查询任务
        /// </summary>
        protected override void DoQuery()
        {
            DateTime t1 = DateTime.Now;
            double span = 0;
            // The loop never exits; it runs for the life of the task started by StartDeviceQuery.
            while (true)
            {
                t1 = DateTime.Now;
                try
                {
                    if (IsCanQuery)
                    {
                        if (GetCanQuery())
                        {
                            isQueryFinish = false;

                            //获取plc的数据
                            Dictionary<String, Int32[]> plcDatas = plcTool.GetAllPlcData();

                            //逻辑设备赋值
                            foreach (var device in AllDevices)
                            {
                                // Devices with no PlcDatas are skipped entirely, including their
                                // DoDeviceQuery.
                                if (device.PlcDatas != null)
                                {
                                    foreach (var plcData in device.PlcDatas)
                                    {
                                        // An item missing from this read keeps the Data it had
                                        // from the previous pass.
                                        if (plcDatas.Keys.Contains(plcData.ItemName))
                                        {
                                            try
                                            {
                                                // If a slice runs past the source array, the error
                                                // is logged and that item keeps its old Data. The
                                                // other items and the device query still go ahead.
                                                plcData.Data = this.GetPlcData(plcDatas[plcData.ItemName], plcData.BeginIndex, plcData.DataLength);
                                            }
                                            catch (Exception ex)
                                            {
                                                Trace.Write($"获取plc数据项：{plcData.ItemName} 数据异常,原因：{ex.Message}", "error");
                                            }
                                        }
                                    }
                                    //执行设备数据查询
                                    device.DoDeviceQuery();
                                }
                            };
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.Write($"{ MethodBase.GetCurrentMethod().DeclaringType.Name}，业务设备状态查询错误,原因：{ex.Message}", "error");
                }
                finally
                {
                    // Elapsed time of this pass, measured from the t1 taken at the start of the
                    // iteration.
                    span = DateTime.Now.Subtract(t1).TotalMilliseconds;
                    if (queryInterval > 0 && span < queryInterval)
                    {
                        // When a pass takes less than the interval, the full interval is slept,
                        // not just the remainder. With the default 200 ms and a 150 ms pass, one
                        // cycle takes about 350 ms. A pass of 200 ms or more, or an interval of 0,
                        // goes straight to the next pass.
                        Thread.Sleep(queryInterval);
                    }

                    // Set true only after the sleep, so a waiting caller sees the pass as finished
                    // only once the pause is over too.
                    isQueryFinish = true;
                }
            }
        }

        /// <summary>
        /// 是否可查询判断
        /// </summary>
        /// <returns></returns>
        private Boolean GetCanQuery()
        {
            // All three connection flags must be true. If any one is down, the pass is skipped,
            // but the loop still sleeps and tries again.
            return SortStatusParam.DbConnection
                && SortStatusParam.PlcConnection
                && SortStatusParam.PlcConnection_Package;
        }

        #endregion
    }
}
