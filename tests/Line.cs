using Com.Common;
using Com.Sorting.Device;
using Com.Sorting.ImsStub;
using Com.Sorting.IService;
using Com.Sorting.LedStub;
using Com.Sorting.Param;
using Com.Sorting.TestTool;
using Com.Sorting.View;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Com.Sorting.Tests
{
    /// <summary>
    /// The program as its start joins it (Program.Start with App.config and the xml settings),
    /// with the IMS and LED display stand-ins in this process, and the PLC simulator of test mode.
    /// </summary>
    internal static class Line
    {
        public const string BatchId = "B20261215001";
        public static readonly ImsServer Ims = new ImsServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-batch.json"));
        public static readonly LedServer Led = new LedServer();
        public static readonly TraceLog Log = new TraceLog();
        private static readonly Lazy<bool> started = new Lazy<bool>(() =>
        {
            Trace.Listeners.Add(Log);
            Ims.Start(SysParam.ImsUrl);
            Led.Start(3001);
            // The first X connection is made before the program's threads start, as in its own start.
            new System.Windows.Forms.Control().Dispose();
            Program.Start();
            return true;
        });
        private static readonly string[] Tables = { "sort_batch", "sort_channel", "sort_product", "sort_cust", "sort_path", "sort_ordermas",
            "sort_orderdet", "sort_tag", "sort_packagemas", "sort_packagedet", "sort_record", "io_sortprogress" };

        public static IDeviceService Device => AutofacHelper.Create<IDeviceService>();

        /// <summary>
        /// Stops the poll loop, empties the tables, the simulator and the stand-ins' records, and
        /// then downloads the sample batch as the window's download button does.
        /// </summary>
        public static void Reset(bool download = true)
        {
            _ = started.Value;
            SortDevice.Instance.IsCanQuery = false;
            WaitFor(() => SortDevice.Instance.QueryFinish);
            SysParam.RunMode = EmSysRunModel.Test;
            SortStatusParam.DbConnection = SortStatusParam.PlcConnection = SortStatusParam.PlcConnection_Package = false;
            SortStatusParam.IsPauseSort = SortStatusParam.IsCanCompleteSort = false;
            TestOpcManager.Instance.OpcItems.ForEach(x => Array.Clear(x.Data, 0, x.Data.Length));
            foreach (var table in Tables)
            {
                Execute("DELETE FROM " + table);
            }
            // The workers remember the last finish numbers reported; a number no task has makes
            // them take the next ones as new.
            SortStatusParam.IsStartSort = true;
            EventBus.Instance.Publish(new DownTaskEvent { DeviceCode = "DB01", DownFinishNo = -1 });
            EventBus.Instance.Publish(new DownTaskEvent { DeviceCode = "DB02", DownFinishNo = -1, IsTagLine = true });
            EventBus.Instance.Publish(new PackageEvent { PlcIndex = 2, PackageFinishNo = -1 });
            SortStatusParam.IsStartSort = false;
            lock (Ims.Uploads) Ims.Uploads.Clear();
            lock (Led.Registers) Led.Registers.Clear();
            Log.Clear();
            if (download)
            {
                AutofacHelper.Create<IDownDataService>().DownData(BatchId);
                var init = AutofacHelper.Create<IInitService>();
                init.InitSortParam();
                init.InitSortDevice();
            }
        }

        public static void WaitFor(Func<bool> condition, string what = "condition")
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromMinutes(2), "timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        public static int Execute(string sql, params SqlParameter[] parameters)
        {
            return SqlHelperFactory.GetHelper().ExecuteNonQuery(sql, parameters);
        }

        public static object Scalar(string sql, params SqlParameter[] parameters)
        {
            return SqlHelperFactory.GetHelper().ExecuteScalar(sql, parameters);
        }

        /// <summary>
        /// State of each order, by order id.
        /// </summary>
        public static Dictionary<string, int> OrderStates()
        {
            return SqlHelperFactory.GetHelper().ExecuteDataSet("SELECT id, state FROM sort_ordermas").Tables[0].Rows
                .Cast<System.Data.DataRow>().ToDictionary(r => (string)r[0], r => (int)r[1]);
        }

        public static List<string> Uploads(string kind)
        {
            lock (Ims.Uploads)
            {
                return Ims.Uploads.Where(x => x.StartsWith("sort/upload/" + kind + "?")).ToList();
            }
        }
    }

    /// <summary>
    /// Keeps what the program traces: the PLC simulator traces each write with its words.
    /// </summary>
    internal class TraceLog : TraceListener
    {
        private readonly List<string> lines = new List<string>();

        public override void Write(string message)
        {
            lock (lines) lines.Add(message);
        }

        public override void WriteLine(string message)
        {
            Write(message);
        }

        public void Clear()
        {
            lock (lines) lines.Clear();
        }

        public List<string> Lines(string part)
        {
            lock (lines) return lines.Where(x => x.Contains(part)).ToList();
        }

        /// <summary>
        /// The words of each write of the item to the simulator, in order.
        /// </summary>
        public List<int[]> PlcWrites(string itemName)
        {
            return Lines($"数据项名称:{itemName} 数据写入成功").Select(x => x.Substring(x.IndexOf("数据内容：") + 5).Split('|').Select(int.Parse).ToArray()).ToList();
        }
    }
}
