/*
 * Runs the sorting line's startup: PLC clients from an OPC UA config file, line and batch
 * identifiers, the service endpoint, the device list rebuilt from XML, Modbus LED connections and
 * speech settings. InitSystem calls these steps in a fixed order, and InitModbusDevice reads the
 * channel devices that InitSortDevice stores in SortDevice.Instance.AllDevices, so it must run
 * after it. Each of the five steps catches and logs its own exceptions, so a failing step does not
 * stop the ones after it.
 */
using Com.Common;
using Com.Sorting.Device;
using Com.Sorting.Domain;
using Com.Sorting.IService;
using Com.Sorting.Param;
using Com.Toolkit.SiemensS7;
using Com.Toolkit.WebHelper;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Com.Sorting.Service
{
    public class InitService : IInitService
    {
        public void InitSystem()
        {
            InitOpcUa();
            InitSortParam();
            InitSortDevice();
            // If AllDevices is still null here, the LINQ call throws and the error is only logged,
            // so no LED connections are made.
            InitModbusDevice();
            InitSpeech();
        }

        public void InitSortParam()
        {
            try
            {
                var svc = AutofacHelper.Create<ISysParamService>();
                var sysParam = svc.GetSysParam();

                // LineCode and the endpoint come from the static SysParam, not from the sysParam
                // value read just above.
                IdHelper.LineCode = SysParam.LineCode;
                //获取当前批次信息
                var batch = AutofacHelper.Create<IBatchRepo>().Get();
                // With no current batch, IdHelper.BatchId keeps whatever value it already had.
                if (batch != null)
                {
                    IdHelper.BatchId = batch.id;
                }
                ServiceFactory.EndPoint = SysParam.ImsUrl;
            }
            catch (Exception ex)
            {
                Trace.Write(string.Format("{0}，初始化分拣参数异常，原因：{1}", MethodInfo.GetCurrentMethod().DeclaringType.Name, ex.Message), "error");
            }
        }

        private void InitOpcUa()
        {
            try
            {
                // Test run mode skips all PLC connections, as does an empty config path on the
                // next check.
                if(SysParam.RunMode == EmSysRunModel.Test) return;
                var fileParam = AutofacHelper.Create<ISysParamService>().GetFileParam();
                if (string.IsNullOrEmpty(fileParam.OpcUaConfig)) return;
             
                var plcInfos = XmlHelper.GetXmlInfos<PlcInfo>(fileParam.OpcUaConfig);
                foreach (var plcInfo in plcInfos)
                {
                    // Only a true result from AddClinet is logged; a false result passes silently.
                    if (PlcManager.Instance.AddClinet(plcInfo))
                    {
                        Trace.Write(string.Format("{0}，初始化PLC连接完成", MethodInfo.GetCurrentMethod().DeclaringType.Name), "info");
                    }
                }

            }
            catch (Exception ex)
            {
                Trace.Write(string.Format("{0}，初始化PLC连接异常，原因：{1}", MethodInfo.GetCurrentMethod().DeclaringType.Name, ex.Message), "error");
            }
        }

        private void InitSpeech()
        {
            try
            {
                SpeechParamVM speechParam = AutofacHelper.Create<ISysParamService>().GetSpeechParam();
                // Rate, volume and voice from the stored speech parameters are applied to the
                // shared speech object.
                SpecchHelper.Specch.Rate = speechParam.VoiceRate;
                SpecchHelper.Specch.Volume = speechParam.VoiceVolume;
                SpecchHelper.Specch.SelectVoice(speechParam.VoiceLanguage);
            }
            catch (Exception ex)
            {
                Trace.Write(string.Format("{0}，初始化语音播报参数异常，原因：{1}", MethodInfo.GetCurrentMethod().DeclaringType.Name, ex.Message), "error");
            }
        }

        public void InitSortDevice()
        {
            try
            {
                var svc = AutofacHelper.Create<ISysParamService>();
                var sysParam = svc.GetSysParam();

                var sortDevice = SortDevice.Instance;

                // Querying is turned off, and the thread blocks until the running query reports
                // QueryFinish, so the device list is not replaced while it is being polled. The
                // wait is the PLC query interval with a floor of 200 ms: an interval of 50 sleeps
                // 200, and 500 sleeps 500.
                sortDevice.IsCanQuery = false;
                while (!sortDevice.QueryFinish)
                {
                    Thread.Sleep(SysParam.PlcQueryInterval<200?200: SysParam.PlcQueryInterval);
                }
                if(sortDevice.AllDevices != null && sortDevice.AllDevices.Count > 0)
                {
                    sortDevice.AllDevices.Clear();
                    sortDevice.AllDevices = null;
                }
                // The old list is dropped and a new device list is built from the bus device
                // config file.
                sortDevice.AllDevices = XmlHelper.GetXmlBusInfos<BaseDevice>(sysParam.FileParam.DeviceConfigBus);
                sortDevice.QueryInterval = SysParam.PlcQueryInterval;

                // These steps look devices up in the new AllDevices, so they must follow its load.
                // If one throws, the catch below skips the rest and IsCanQuery stays false, so
                // querying is not restarted.
                SetSortingPathInfo();

                SetChannelInfo();
                ClearDeviceStatus();
                SetCanFinishSort();
                ClearSysLogFile();

                // Querying is re-enabled only after the devices are set up.
                sortDevice.IsCanQuery = true;
                SortDevice.Instance.StartDeviceQuery();
                Trace.Write(string.Format("{0}，初始化设备配置信息完成", MethodInfo.GetCurrentMethod().DeclaringType.Name), "info");
            }
            catch (Exception ex)
            {
                Trace.Write(string.Format("{0}，初始化设备配置信息异常，原因：{1}", MethodInfo.GetCurrentMethod().DeclaringType.Name, ex.Message), "error");
            }
        }

        private void SetSortingPathInfo()
        {
            var dal = AutofacHelper.Create<IPathRepo>();
            // The first SortStatusDevice gets the path's name, its planned quantity and the
            // quantity already sorted; First throws if the list holds no such device.
            var path = dal.getCurPathInfo(-1);
            if (path != null)
            {
                var statusDevice = SortDevice.Instance.AllDevices.Where((x) => x is SortStatusDevice).First() as SortStatusDevice;
                statusDevice.PathName = path.pathName;
                statusDevice.PathSortedQty = dal.getSortedQty(path.pathCode);
                statusDevice.PathSortQty = path.qty;
            }
        }

        private void SetChannelInfo()
        {
            try
            {
                var dal = AutofacHelper.Create<IChannelRepo>();
                // Channels are handled in order of Code, which also fixes which LED address each
                // one receives below.
                var channelDevices = SortDevice.Instance.AllDevices.Where((x) => x is ChannelDevice).Select((x) => x as ChannelDevice).OrderBy((x) => x.Code);
                var channelInfos = dal.GetListWithProductName();
                // With no channel data the method returns before any IP is assigned.
                if (channelInfos == null) return;
                int index = 151;
                int num = 1;
                foreach (var channelDevice in channelDevices)
                {
                    // A channel with no matching record keeps its product fields but still gets an
                    // IP.
                    if (channelInfos.Where((x) => x.channelCode == channelDevice.Code).Any())
                    {
                        var channelInfo = channelInfos.Where((x) => x.channelCode.Equals(channelDevice.Code)).First();
                        channelDevice.ProductName = channelInfo.productName;
                        channelDevice.ProductCode = channelInfo.productCode;
                        channelDevice.LedProductName = channelInfo.ledProductName;
                        channelDevice.NoSortQty = dal.GetNoSortQty(channelInfo.channelCode);
                        channelDevice.SortQty = channelInfo.entryQty;

                        channelDevice.SetDbFiledData();
                    }
                    // The index is appended to LedStartIp as text. It starts at 151 and advances
                    // after every second channel, so channels share addresses in pairs: channels 1
                    // and 2 get 151, channels 3 and 4 get 152.
                    channelDevice.IP = string.Format("{0}{1}", SysParam.LedStartIp, index);
                    if (num % 2 == 0) index += 1;
                    num ++;
                }
            }
            catch (Exception ex)
            {
                Trace.Write(string.Format("{0}，初始化设备烟仓信息异常，原因：{1}", MethodInfo.GetCurrentMethod().DeclaringType.ToString(), ex.Message), "error");
            }
        }

        private void ClearDeviceStatus()
        {
            try
            {
                var deviceRecordRepo = AutofacHelper.Create<IDeviceRecordRepo>();
                // All stored fault records are cleared at each startup.
                deviceRecordRepo.ClearAllFaultRecord();
            }
            catch (Exception ex)
            {
                Trace.Write(string.Format("{0}，清除告警信息异常，原因：{1}", MethodInfo.GetCurrentMethod().DeclaringType.Name, ex.Message), "error");
            }
        }
        /// <summary>
        /// 设置是否可完成分拣
        /// </summary>
        private void SetCanFinishSort()
        {
            var batchRepo = AutofacHelper.Create<IBatchRepo>();
            var curBatch = batchRepo.Get();
            // This only ever sets IsCanCompleteSort to true, and only when the sorted count equals
            // the batch quantity and sorting has started. In every other case the flag is left
            // unchanged.
            if(curBatch == null) return;
            var sortedQty = batchRepo.GetSortedQty();
            if (sortedQty == curBatch.qty && SortStatusParam.IsStartSort)
            {
                SortStatusParam.IsCanCompleteSort = true;
            }
            
        }

        private void ClearSysLogFile()
        {
            //默认保留60天日志
            int MaxLogNum = 60;
            string LogPath = AppDomain.CurrentDomain.BaseDirectory + @"/log/";
            if (Directory.Exists(LogPath))
            {
                // Only files directly in the log folder are counted. They are sorted by path, and
                // all but the last 60 are deleted; with 75 files, the first 15 go.
                var filePath = Directory.GetFiles(LogPath).OrderBy(x => x).ToList();
                if (filePath.Count > MaxLogNum)
                {
                    foreach (var path in filePath.Take(filePath.Count - MaxLogNum).ToList())
                    {
                        File.Delete(path);
                    }
                }
            }
        }

        public void InitModbusDevice()
        {
            try
            {
                var channelDevices = SortDevice.Instance.AllDevices.Where((x) => x is ChannelDevice).Select((x) => x as ChannelDevice).ToList();
                if (channelDevices == null || channelDevices.Count == 0) return;
                // Only channels with LedShowType "V" are used, and Distinct leaves one connection
                // per address, because paired channels share an IP.
                var modbusIPAddress = channelDevices.Where(x => x.LedShowType.Equals("V")).Select(x => x.IP).Distinct().ToList();

                // Test mode returns after building the list but before any connection is opened.
                if (SysParam.RunMode == EmSysRunModel.Test) return;
                foreach (var ip in modbusIPAddress)
                {
                    ModbusLedManager.Instance.Connect(ip);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("初始化Modbus设备连接异常，" + ex.Message);
            }
        }
    }
}
