/*
 * Drives the sorting line's run state from cached device data, PLC links and the current batch.
 * Field values are read from the devices held by SortDevice.Instance. Database and PLC connections
 * are polled, and each PLC is reconnected on a 30-second throttle. The batch moves from waiting to
 * sorting to finished, with matching events published on EventBus. Start, pause, resume and
 * complete set static flags on SortStatusParam. StartSort calls ClearSort first and holds off
 * SortDevice queries until the running one reports finished, so querying resumes only after the
 * PLC writes.
 */
using Com.Common;
using Com.Sorting.Device;
using Com.Sorting.IService;
using Com.Sorting.Domain;
using Com.Sorting.Param;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Data;
using System.Diagnostics;


namespace Com.Sorting.Service
{
    /// <summary>
    /// 分拣设备服务
    /// </summary>
    public class DeviceService : IDeviceService
    {
        /// <summary>
        /// PLC item names written by ClearSort: the first on the main PLC, the second on the
        /// package PLC.
        /// </summary>
        private const string SortLineClear = "SortLineClear";
        private const string PackageReceivedPackageNo = "PackageReceivedPackageNo";
        private IPlcTool plcTool;
        private IDbTool dbTool;
 
        /// <summary>
        /// Time of the last failure stamp for each PLC. It stays null until SetSortStatus first
        /// sees that PLC disconnected and is then used to throttle reconnects.
        /// </summary>
        private DateTime? lastDisConnectTime;     
        private DateTime? lastDisConnectTime_Package;
        /// <summary>
        /// Seconds that must pass since the last stamp before ReConnectOpcUa is tried again.
        /// </summary>
        private const double ReconnectTime = 30;//连接失败多久重新连接
    
        public DeviceService()
        {
            // Both tools are resolved once here and reused by every method for the lifetime of the
            // instance.
            plcTool = AutofacHelper.Create<IPlcTool>();
            dbTool = AutofacHelper.Create<IDbTool>();
        }

        /// <summary>
        /// 获取配置物料点位值
        /// </summary>
        /// <param name="devicecode"></param>
        /// <param name="filedcode"></param>
        /// <returns></returns>
        public object GetDescribeValue(string devicecode, string filedcode, ref bool isShow)
        {
            // This object is returned as-is when no device or field matches, so callers get a
            // plain object rather than null, and isShow stays false.
            object value = new object();
            isShow = false;
            if (SortDevice.Instance.AllDevices.Any(x => x.Code == devicecode))
            {
                var device = SortDevice.Instance.AllDevices.Where(x => x.Code == devicecode).First();
                // The lists are searched in the order FiledInfos, StatusInfos, DbFiledInfos. A
                // code found in more than one list yields the entry from the first list that has
                // it.
                if (device.FiledInfos.Any(x => x.Code == filedcode))
                {
                    var filedinfo = device.FiledInfos.Where(x => x.Code == filedcode).First();
                    value = filedinfo.Value;
                    isShow = filedinfo.Status;
                }
                else if (device.StatusInfos.Any(x => x.Code == filedcode))
                {
                    var statusInfo = device.StatusInfos.Where(x => x.Code == filedcode).First();
                    value = statusInfo.Value;
                    isShow = statusInfo.Status;
                }
                else if (device.DbFiledInfos.Any(x => x.Code == filedcode))
                {
                    var filedinfo = device.DbFiledInfos.Where(x => x.Code == filedcode).First();
                    value = filedinfo.Value;
                    isShow = filedinfo.Status;
                }
            }
            return value;
        }

        /// <summary>
        /// Same lookup and precedence as the overload above, without the display flag.
        /// </summary>
        public object GetDescribeValue(string devicecode, string filedcode)
        {
            object value = new object();
            if (SortDevice.Instance.AllDevices.Any(x => x.Code == devicecode))
            {
                var device = SortDevice.Instance.AllDevices.Where(x => x.Code == devicecode).First();
                if (device.FiledInfos.Any(x => x.Code == filedcode))
                {
                    value = device.FiledInfos.Where(x => x.Code == filedcode).First().Value;
                }
                else if (device.StatusInfos.Any(x => x.Code == filedcode))
                {
                    value = device.StatusInfos.Where(x => x.Code == filedcode).First().Value;
                }
                else if (device.DbFiledInfos.Any(x => x.Code == filedcode))
                {
                    value = device.DbFiledInfos.Where(x => x.Code == filedcode).First().Value;
                }
            }
            return value;
        }

        public string GetOrderInfo(string devicecode, string filedcode)
        {
            var sb = new StringBuilder();
            sb.Append("无");
            // A missing device or field, or a field value of zero or less, leaves the builder as
            // it started.
            var device = SortDevice.Instance.AllDevices.FirstOrDefault(x => x.Code == devicecode);
            if (device != null)
            {
                var filedinfo = device.FiledInfos.FirstOrDefault(x => x.Code == filedcode);
                if (filedinfo != null && filedinfo.Value > 0)
                {
                    if (sb.Length >= 2)
                    {
                        sb.Remove(sb.Length - 2, 1);
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 设置设置页面状态
        /// </summary>
        public void SetSortStatus()
        {
            //设置数据库连接状态
            SortStatusParam.DbConnection = dbTool.GetDbConnection();
            //分拣主机plc连接状态
            SortStatusParam.PlcConnection = plcTool.GetPlcConnection(SysParam.PlcIndex);
            //分拣分包机plc连接状态
            SortStatusParam.PlcConnection_Package = plcTool.GetPlcConnection(SysParam.PlcIndex_Package);   


            //如果连接失败则定时重新连接
            if (SortStatusParam.PlcConnection == false)
            {
                // The first failed poll only records the time, and a reconnect happens on a later
                // poll more than 30 seconds on. For example, a failure stamped at t=0 is ignored
                // through t=30, reconnected at t=31 and restamped, so the next try comes after
                // t=61. The stamp is not cleared when the link returns.
                if(lastDisConnectTime == null)
                {
                    lastDisConnectTime = DateTime.Now;
                }
                if(DateTime.Now.Subtract(Convert.ToDateTime(lastDisConnectTime)).TotalSeconds > ReconnectTime)
                {
                    lastDisConnectTime = DateTime.Now;
                    plcTool.ReConnectOpcUa(SysParam.PlcIndex);
                }
            }

            //如果连接失败则定时重新连接
            if (SortStatusParam.PlcConnection_Package == false)
            {
                // Same throttle for the package PLC, with its own stamp so the two PLCs retry
                // independently.
                if (lastDisConnectTime_Package == null)
                {
                    lastDisConnectTime_Package = DateTime.Now;
                }
                if (DateTime.Now.Subtract(Convert.ToDateTime(lastDisConnectTime_Package)).TotalSeconds > ReconnectTime)
                {
                    lastDisConnectTime_Package = DateTime.Now;
                    plcTool.ReConnectOpcUa(SysParam.PlcIndex_Package);
                }
            }

            var batchrepo = AutofacHelper.Create<IBatchRepo>();
            var batch = batchrepo.Get();
            // Without a batch only the pause flag is cleared, and IsStartSort keeps its previous
            // value.
            if (batch == null)
            {
                SortStatusParam.IsPauseSort = false;
                return;
            }
            //设置批次状态，批次状态为3，分拣中
            SortStatusParam.IsStartSort = batch.state == (int)EmBatchState.Sorting;
        }
   
        /// <summary>
        /// 开始分拣
        /// </summary>
        public void StartSort()
        {
            var sortDevice = SortDevice.Instance;
            // ClearSort writes to both PLCs before the batch is checked, so it happens even when
            // the batch is not ready to sort.
            ClearSort();
            // Blocks new SortDevice queries and then sleeps PlcQueryInterval ms, but never less
            // than 200, until the running query sets QueryFinish. An interval of 50 sleeps 200 and
            // an interval of 500 sleeps 500. The loop has no timeout.
            sortDevice.IsCanQuery = false;
            while (!sortDevice.QueryFinish)//防止内外单开始时间戳未清零
            {
                Thread.Sleep(SysParam.PlcQueryInterval < 200 ? 200 : SysParam.PlcQueryInterval);
            }
            var batchrepo = AutofacHelper.Create<IBatchRepo>();
            var batch = batchrepo.Get();
            // On this early return IsCanQuery is left false.
            if (batch == null || batch.state != (int)EmBatchState.WaitSort)
            {
                LogHelper.Info($"当前批次状态为:{batch?.state},不处于等待分拣状态");
                return;
            }
            // If the update reports false, IsStartSort is not set, but the BeginSort event is
            // still published and querying is re-enabled.
            if (batchrepo.UpdateBeginSort(batch.id))
            {
                SortStatusParam.IsStartSort = true;
            }  
            //上传ims
            EventBus.Instance.Publish(new UploadImsEvent()
            {
                UploadType = UploadImsEventEm.BeginSort,
                BeginSort = new BeginSortEvent()
                {
                    batchId = batch.id,
                },
                IsFirst = true
            });
            sortDevice.IsCanQuery = true;
        }

        /// <summary>
        /// 恢复开始分拣
        /// </summary>
        public void ResumeStartSort()
        {
            // Only the wait on the running query is repeated here, with no PLC clear and no batch
            // change.
            var sortDevice = SortDevice.Instance;
            sortDevice.IsCanQuery = false;
            while (!sortDevice.QueryFinish)//防止内外单开始时间戳未清零
            {
                Thread.Sleep(SysParam.PlcQueryInterval < 200 ? 200 : SysParam.PlcQueryInterval);
            }
 
            sortDevice.IsCanQuery = true;


        }

        /// <summary>
        /// 完成分拣
        /// </summary>
        public void CompleteSort(bool isSetDb = true)
        {
            // The flags are cleared before isSetDb is checked, so a call with false only resets
            // them.
            SortStatusParam.IsCanCompleteSort = false;
            SortStatusParam.IsPauseSort = false;
            if (isSetDb)
            {
                var batchrepo = AutofacHelper.Create<IBatchRepo>();
                var batch = batchrepo.Get();
                // With no batch there is nothing to finish.
                if (batch == null)
                {
                    return;
                }
                // The FinishSort event below reads id, lineCode, sortTm and avgEfficency from this
                // same object after UpdateEndSort has been called with it.
                batch.state = (int)EmBatchState.Finish; //分拣完成
                batchrepo.UpdateEndSort(batch);
                SortStatusParam.IsStartSort = false; 
                // Failures in the channel check are caught inside CheckChannelInfo, so they do not
                // stop the FinishSort event.
                CheckChannelInfo(true);
                SortStatusParam.IsCanCompleteSort = false;
                EventBus.Instance.Publish(new UploadImsEvent()
                {
                    UploadType = UploadImsEventEm.FinishSort,
                    FinishSort = new FinishSortEvent()
                    {
                        batchId = batch.id,
                        lineCode = batch.lineCode,
                        sortTm = batch.sortTm,
                        avgEfficiency = batch.avgEfficency
                    },
                    IsFirst = true
                });
            }
        }

        /// <summary>
        ///  恢复完成分拣
        /// </summary>
        /// <param name="isSetDb"></param>
        public void ResumeCompleteSort(bool isSetDb = true)
        {
            // Repeats only the channel check and flag reset of CompleteSort, leaving the batch and
            // events alone.
            CheckChannelInfo(true);
            SortStatusParam.IsCanCompleteSort = false;


        }

        public void ResumeFinishSort()
        {
            var repo = AutofacHelper.Create<IOrderRepo>();

        }

        /// <summary>
        /// 暂停分拣
        /// </summary>
        public void PauseSort()
        {
            // PauseSort and ResumeSort publish the same status event, differing only in Status:
            // true for pause, false for resume.
            SortStatusParam.IsPauseSort = true;
            EventBus.Instance.Publish(new DeviceStatusEvent()
            {
                StatusCode = "9002",
                DeviceCode = "DC10000",
                DeviceName = "暂停分拣设备",
                DeviceType = "主线",
                StatusName = "暂停/恢复分拣",
                IsAffectInt = 0,
                StatusTypeInt = (int)StatusType.PasueSort,
                Status = true
            });
        }

        /// <summary>
        /// 恢复分拣
        /// </summary>
        public void ResumeSort()
        {
            SortStatusParam.IsPauseSort = false;
            EventBus.Instance.Publish(new DeviceStatusEvent()
            {
                StatusCode = "9002",
                DeviceCode = "DC10000",
                DeviceName = "暂停分拣设备",
                DeviceType = "主线",
                StatusName = "暂停/恢复分拣",
                IsAffectInt = 0,
                StatusTypeInt = (int)StatusType.PasueSort,
                Status = false
            });
        }
         
        /// <summary>
        /// 其他设备操作
        /// </summary>
        public void OtherDeviceOperate(int plcindex, string itemName, int[] data)
        {
            // Each int is narrowed with Convert.ToInt16 before anything is written. A value
            // outside -32768..32767, such as 40000, throws OverflowException. An empty input
            // writes an empty array.
            short[] val = new short[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                val[i] = Convert.ToInt16(data[i]);
            }
            plcTool.SetPlcData<short>(plcindex, itemName, val);
        }

        public int[] GetPlcData(int plcindex, string itemName)
        {
            int[] valRes = null;
            // Returns whatever array the tool places in the ref, or null if it assigns nothing.
            plcTool.GetPlcData(plcindex, itemName, ref valRes);
            return valRes;
        }

        /// <summary>
        /// 校验烟仓盘点通道信息
        /// </summary>
        public void CheckChannelInfo(bool isHaveStock = false)
        {
            //顺序盘点发送
            try
            {
                // Exceptions from resolving or sending are written to Trace under the error
                // category and not rethrown, so callers carry on.
                var striped = AutofacHelper.Create<IStripedLedTool>();
                striped.CheckSend(isHaveStock);
            }
            catch (Exception ex)
            {
                Trace.Write($"烟仓盘点信息发送失败，原因：{ex.Message}", "error");
            }
        }

        public void ClearStripedLedInfo()
        {
            // Unlike CheckChannelInfo, exceptions here reach the caller.
            var striped = AutofacHelper.Create<IStripedLedTool>();
            striped.ClearSend();
        }

        public void SetCanFinishSort()
        {
            // Only raises the flag. CompleteSort and ResumeCompleteSort lower it again.
            SortStatusParam.IsCanCompleteSort = true;
        }



        /// <summary>
        /// 清除订单缓存
        /// </summary>
        public void ClearSort()
        {
            // Writes 1 to the main PLC's clear item and 0 to the package PLC's package-number
            // item, each as a one-element Int16 array.
            plcTool.SetPlcData<Int16>(SysParam.PlcIndex, SortLineClear, new Int16[] { 1 }) ;
            plcTool.SetPlcData<Int16>(SysParam.PlcIndex_Package, PackageReceivedPackageNo, new Int16[] { 0 }) ;


        }
    }
}
