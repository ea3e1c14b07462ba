/*
 * Drives the sorting line end to end in test mode and checks the results in three places: the
 * database tables, the PLC simulator's write log and the recorded upload URLs. Each test starts
 * from a reset line. It then calls device commands or publishes on the event bus the same events
 * the devices would publish, such as task downloads, print points, packing and fault polls. The
 * private helpers build those events and read order and package states back as one comma-joined
 * string, so a single assertion checks every row in a fixed order. SortStatusParam flags are
 * static and shared between tests, so the reset has to run before each test.
 */
using Com.Common;
using Com.Sorting.Device;
using Com.Sorting.Domain;
using Com.Sorting.Param;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

namespace Com.Sorting.Tests
{
    /// <summary>
    /// The jobs of the line in test mode: the events the devices publish, handled by the workers
    /// the start registered, on the downloaded sample batch and the PLC simulator.
    /// </summary>
    public class LineTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so this reset runs before every test and
        /// each one starts from the same downloaded batch with cleared flags.
        /// </summary>
        public LineTests()
        {
            Line.Reset();
        }

        [Fact]
        public void DownloadedBatchRunsThroughByItselfAndCompletes()
        {
            var device = Line.Device;
            device.SetSortStatus();
            device.StartSort();

            // The simulator drives the batch in the background, so the test polls until the
            // complete-sort flag is raised instead of asserting at once.
            Line.WaitFor(() => SortStatusParam.IsCanCompleteSort, "the batch to close");
            Assert.All(Line.OrderStates().Values, x => Assert.Equal((int)EmOrderMasState.Print, x));
            Assert.Equal(4L, Line.Scalar("SELECT count(*) FROM sort_packagemas WHERE state = 2"));
            // The figures are copied from the device's properties after the flag is set.
            Line.WaitFor(() => "14".Equals(device.GetDescribeValue("SD01", "已分拣")), "14 sorted");
            Line.WaitFor(() => "100%".Equals(device.GetDescribeValue("SD01", "分拣进度")), "100% progress");

            // State 9 is the finished batch state, which CompleteSortFinishesTheBatchAndReportsIt
            // also checks.
            device.CompleteSort();
            Assert.Equal(9, Line.Scalar("SELECT state FROM sort_batch"));
        }

        [Fact]
        public void StartSortStartsOnlyAWaitingBatch()
        {
            // The first start of a waiting batch writes 1 to SortLineClear, moves the batch to
            // state 3, stamps begintm and uploads beginSort once.
            Line.Device.StartSort();
            Assert.Equal(new[] { 1 }, Line.Log.PlcWrites("SortLineClear").Single());
            Assert.Equal(3, Line.Scalar("SELECT state FROM sort_batch"));
            var begin = Line.Scalar("SELECT begintm FROM sort_batch");
            Assert.NotNull(begin);
            Assert.True(SortStatusParam.IsStartSort);
            Assert.Equal(new[] { "sort/upload/beginSort?batchId=" + Line.BatchId }, Line.Uploads("beginSort"));

            // A second start on a batch that is already started must change nothing: begintm keeps
            // its value and no second beginSort is sent.
            Line.Device.StartSort();
            Assert.Equal(begin, Line.Scalar("SELECT begintm FROM sort_batch"));
            Assert.Single(Line.Uploads("beginSort"));
        }

        [Fact]
        public void DownTaskIsWrittenThenFinishedOnTheNormalLine()
        {
            Line.Device.StartSort();
            // a failed write marks and uploads nothing, and the next reply writes the task
            FailingWrite("AbnormalWriteTaskNo", () => DownTask(0));
            // All six order rows, ordered by serial number and then sub-line, are still 0 because
            // the failed write left them untouched.
            Assert.Equal("0,0,0,0,0,0", States());
            Assert.Empty(Line.Log.PlcWrites("AbnormalWriteFinishFlag"));
            Assert.Empty(Line.Uploads("order"));

            // Finish number 0 reports that no task is finished yet. The worker writes task 1,
            // moves its two rows to state 1 and sends two order uploads.
            DownTask(0);
            Assert.Equal(new[] { 1 }, Line.Log.PlcWrites("AbnormalWriteTaskNo").Last());
            Assert.Equal(new short[] { 2, 1 }.Concat(new short[28]).Select(x => (int)x), Line.Log.PlcWrites("AbnormalWriteQty1").Last());
            Assert.Equal(2, Line.Log.PlcWrites("AbnormalWriteQty2").Last()[2]);
            Assert.Equal(new[] { 2, 0, 3 }, Line.Log.PlcWrites("AbnormalWriteMergerQty").Last());
            Assert.Equal(new[] { 1 }, Line.Log.PlcWrites("AbnormalWriteFinishFlag").Last());
            Assert.Equal(1, TestTool.TestOpcManager.Instance.OpcItems.Single(x => x.ItemName == "AbnormalReceivedTaskNo").Data[0]);
            Assert.Equal("1,1,0,0,0,0", States());
            Assert.Equal(2, Line.Uploads("order").Count);

            // Reporting task 1 as finished moves its rows to 2 and downloads the next task, whose
            // rows go to 1.
            DownTask(1);
            Assert.Equal("2,2,1,1,0,0", States());
            Assert.Equal(3, Line.Log.PlcWrites("AbnormalWriteQty2").Last()[60]);
            Assert.Equal(new[] { 0, 3, 2 }, Line.Log.PlcWrites("AbnormalWriteMergerQty").Last());

            // While the line is paused, a finish report still marks task 2's rows finished, but no
            // new task is written, so the task-number writes stay at two.
            SortStatusParam.IsPauseSort = true;
            DownTask(2);
            Assert.Equal("2,2,2,2,0,0", States());
            Assert.Equal(2, Line.Log.PlcWrites("AbnormalWriteTaskNo").Count);
        }

        [Fact]
        public void TagLineTaskWaitsForItsTagsThenFinishes()
        {
            Line.Device.StartSort();
            // With one tag of the task missing, the tag-line download waits and writes nothing.
            Line.Execute("DELETE FROM sort_tag WHERE id = 'T012'");
            DownTask(0, tagLine: true);
            Assert.Empty(Line.Log.PlcWrites("SpAbnormalWriteTaskNo"));

            // Once the tag is restored, the same request goes through and writes task number 3
            // with a total of 2.
            Line.Execute("INSERT INTO sort_tag (id, batchid, serialno, sublinecode) VALUES ('T012', @b, 3, 3)", new SqlParameter("@b", Line.BatchId));
            DownTask(0, tagLine: true);
            Assert.Equal(new[] { 3 }, Line.Log.PlcWrites("SpAbnormalWriteTaskNo").Single());
            Assert.Equal(new[] { 2 }, Line.Log.PlcWrites("SpAbnormalWriteToatalQty").Single());
            Assert.Equal("0,0,0,0,1,0", States());

            // Finishing task 3 on the tag belt marks its row 2 and sets all 12 tags with serial 3
            // or lower to state 2, while tags above serial 3 stay at 0.
            DownTask(3, tagLine: true, pickTagBeltFinishNo: 3);
            Assert.Equal("0,0,0,0,2,0", States());
            Assert.Equal("0 12", Line.Scalar("SELECT concat_ws(' ', count(*) FILTER (WHERE serialno > 3 AND state <> 0), count(*) FILTER (WHERE serialno <= 3 AND state = 2)) FROM sort_tag"));
        }

        [Fact]
        public void PrintingMarksFinishedOrdersOfItsSubLines()
        {
            Line.Device.StartSort();
            // Orders 1 and 3 are set to finished (state 2) so the print points have rows to mark.
            Line.Execute("UPDATE sort_ordermas SET state = 2 WHERE serialno IN (1, 3)");
            Line.Execute("UPDATE sort_tag SET state = 2 WHERE serialno = 3");

            PrintPoint(1, 1, 2);
            Assert.Equal("3,3,0,0,2,0", States());
            Assert.Equal(2L, Line.Scalar("SELECT count(*) FROM sort_ordermas WHERE printtm IS NOT NULL"));
            var status = (SortStatusDevice)SortDevice.Instance.AllDevices.Single(x => x is SortStatusDevice);
            Assert.Equal("东线 5 / 10", status.PathName + " " + status.PathSortStr);
            Assert.StartsWith($"sort/upload/print?batchId={Line.BatchId}&serialNo=1&", Line.Uploads("print").Single());

            PrintPoint(3, 3);
            Assert.Equal("3,3,0,0,3,0", States());
            Assert.Equal(2L, Line.Scalar("SELECT count(*) FROM sort_tag WHERE state = 3"));
        }

        [Fact]
        public void PackingWritesTheNextPackageSizesAndRecordsTheFinishedOne()
        {
            Line.Device.StartSort();
            // The failed write leaves all four package rows at 0 and uploads nothing.
            FailingWrite("PackageWriteInfo", () => Package(0));
            Assert.Equal("0,0,0,0", PackageStates());
            Assert.Empty(Line.Uploads("package"));

            // Finish number 0 writes package 1 in one block. Using the sizes in the comment below,
            // 212 = 70 + 70 + 72 and 136 = 68 + 68.
            Package(0);
            // package 1: station 1 holds 2 x SP01 (70 x 22) and 1 x SP02 (72 x 24) on layer 1 and 2 x SP03 (68 x 21)
            // on layer 2; station 2 holds SP05 (71 x 23) and SP01.
            Assert.Equal(new[] { 1, 5, 212, 136, 0, 0, 0, 0, 24, 21, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 2, 141, 23, 0, 1 },
                Line.Log.PlcWrites("PackageWriteInfo").Single());
            // Package 1's two station rows both move to 1, and each row is uploaded.
            Assert.Equal("1,1,0,0", PackageStates());
            Assert.Equal(2, Line.Uploads("package").Count);

            // Finishing package 1 marks its rows 2 and writes package 2, which begins with its
            // number.
            Package(1);
            Assert.Equal("2,2,1,0", PackageStates());
            Assert.Equal(new[] { 2, 3, 225, 0, 0, 0, 0, 0, 25 }, Line.Log.PlcWrites("PackageWriteInfo").Last().Take(9));

            // The pause rule for tasks applies here too: package 2 is recorded as finished, but
            // package 3 is not written.
            SortStatusParam.IsPauseSort = true;
            Package(2);
            Assert.Equal("2,2,2,0", PackageStates());
            Assert.Equal(2, Line.Log.PlcWrites("PackageWriteInfo").Count);
        }

        [Fact]
        public void EfficiencyCountsOverlappingFaultsOnceAndClosesTheSortedBatch()
        {
            var now = DateTime.Now;
            // A batch that began 60 minutes ago gives a SortTm of 60.
            Line.Execute("UPDATE sort_batch SET state = 3, begintm = @t", new SqlParameter("@t", now.AddMinutes(-60)));
            Line.Execute("UPDATE sort_ordermas SET state = 3");
            // F1 (from -50 to -30) and F2 (from -40, still open) overlap. Their union runs from
            // -50 to now, so FaultTm is 50, not 20 + 40. P1 (from -15 to -5) gives a PauseTm of
            // 10.
            Record("F1", "C01F1", 1, now.AddMinutes(-50), now.AddMinutes(-30));
            Record("F2", "C02F1", 1, now.AddMinutes(-40), null);
            Record("P1", "9002", 3, now.AddMinutes(-15), now.AddMinutes(-5));
            SortStatusParam.IsStartSort = true;

            EventBus.Instance.Publish(new EfficencyEvent { DeviceCode = "SD01" });

            var status = (SortStatusDevice)SortDevice.Instance.AllDevices.Single(x => x is SortStatusDevice);
            Assert.Equal("60 50 10 17", $"{status.SortTm} {status.FaultTm} {status.PauseTm} {status.AvgEfficency}");
            // With every order at state 3, the batch closes with endtm set and state 1, and the
            // open fault F2 is given an end time.
            Assert.Equal("1 60 50 10 17", Line.Scalar("SELECT concat_ws(' ', state, sorttm, faulttm, pausetm, avgefficency) FROM sort_batch WHERE endtm IS NOT NULL"));
            Assert.Equal(0L, Line.Scalar("SELECT count(*) FROM sort_record WHERE endtm IS NULL"));
            Assert.True(SortStatusParam.IsCanCompleteSort);
            Assert.Equal("L02 14 14", Line.Scalar("SELECT concat_ws(' ', pathcode, qty, sortedqty) FROM io_sortprogress"));
            Assert.StartsWith($"sort/upload/sortProcess?batchId={Line.BatchId}&sortedQty=14&sortedTime=60&avgEfficiency=17&sortedProcess=100", Line.Uploads("sortProcess").Single());
        }

        [Fact]
        public void FaultStatusOpensARecordWhileSortingAndClosesIt()
        {
            var channel = SortDevice.Instance.AllDevices.Single(x => x.Code == "C01");
            // Before sorting starts, raising and clearing a fault records nothing.
            Fault(channel, 1);
            Fault(channel, 0);
            Assert.Equal(0L, Line.Scalar("SELECT count(*) FROM sort_record"));

            Line.Device.StartSort();
            // Reading the same fault twice keeps one open record of type 1 that is marked as
            // affecting efficiency.
            Fault(channel, 1);
            Fault(channel, 1);
            Assert.Equal("C01通道 C01卡烟故障 1 1", Line.Scalar("SELECT concat_ws(' ', devicename, statusname, statustype, isaffectint) FROM sort_record WHERE endtm IS NULL"));

            // Clearing the fault closes the record and uploads it once with its status code and
            // name.
            Fault(channel, 0);
            Assert.Equal(1L, Line.Scalar("SELECT count(*) FROM sort_record WHERE endtm IS NOT NULL"));
            Assert.Contains("&statusCode=C01F1&statusName=C01卡烟故障&", Line.Uploads("fault").Single());
        }

        [Fact]
        public void PauseAndResumeRecordThePause()
        {
            Line.Device.StartSort();
            // Pausing opens a type 3 record with code 9002, and resuming closes that same record.
            Line.Device.PauseSort();
            Assert.True(SortStatusParam.IsPauseSort);
            Assert.Equal(1L, Line.Scalar("SELECT count(*) FROM sort_record WHERE statuscode = '9002' AND statustype = 3 AND endtm IS NULL"));

            Line.Device.ResumeSort();
            Assert.False(SortStatusParam.IsPauseSort);
            Assert.Equal(1L, Line.Scalar("SELECT count(*) FROM sort_record WHERE statuscode = '9002' AND endtm IS NOT NULL"));
        }

        [Fact]
        public void CompleteSortFinishesTheBatchAndReportsIt()
        {
            // The finish upload reads these values back from the batch row, giving sortTm=42 and
            // avgEfficiency=20.
            Line.Execute("UPDATE sort_batch SET sorttm = 42, avgefficency = 20");
            SortStatusParam.IsStartSort = SortStatusParam.IsCanCompleteSort = true;

            Line.Device.CompleteSort();

            Assert.Equal(9, Line.Scalar("SELECT state FROM sort_batch WHERE endtm IS NOT NULL"));
            Assert.False(SortStatusParam.IsStartSort || SortStatusParam.IsCanCompleteSort);
            Assert.Equal(new[] { $"sort/upload/finishSort?batchId={Line.BatchId}&lineCode=1&avgEfficiency=20&sortTm=42" }, Line.Uploads("finishSort"));
            // Completion also produces six log lines with the Modbus prefix.
            Assert.Equal(6, Line.Log.Lines("Modbus:").Count);

            // with no batch there is nothing to finish
            Line.Execute("DELETE FROM sort_batch");
            // With no batch row, the call uploads nothing, so the earlier upload stays the only
            // one.
            Line.Device.CompleteSort();
            Assert.Single(Line.Uploads("finishSort"));
        }

        /// <summary>
        /// Publishes a download request from DB01 for the normal line or DB02 for the tag line.
        /// finishNo reports the last finished task, and pickTagBeltFinishNo reports the tag belt's
        /// last finished task.
        /// </summary>
        private static void DownTask(int finishNo, bool tagLine = false, int pickTagBeltFinishNo = 0)
        {
            EventBus.Instance.Publish(new DownTaskEvent
            {
                DeviceCode = tagLine ? "DB02" : "DB01",
                IsCanDownTask = true,
                IsTagLine = tagLine,
                DownFinishNo = finishNo,
                PickTagBeltFinishNo = pickTagBeltFinishNo
            });
        }

        /// <summary>
        /// Runs the action while the simulator refuses writes of the item.
        /// </summary>
        private static void FailingWrite(string itemName, Action action)
        {
            // Single throws if the item name is missing or appears more than once.
            var item = TestTool.TestOpcManager.Instance.OpcItems.Single(x => x.ItemName == itemName);
            var plcIndex = item.PlcIndex;
            // The original index is restored in finally, so an action that throws cannot leave the
            // item refusing writes for later steps or tests.
            item.PlcIndex = 9;
            try
            {
                action();
            }
            finally
            {
                item.PlcIndex = plcIndex;
            }
        }

        private static void PrintPoint(int serialNo, params int[] subLines)
        {
            EventBus.Instance.Publish(new OnePerOrderEvent
            {
                OnePerOrder = serialNo,
                Sublines = subLines.ToList(),
                IsContainTagLine = subLines.Contains(3),
                OrderType = OnePerOrderTypeEm.Order
            });
        }

        private static void Package(int finishNo)
        {
            // Always publishes for PLC 2 with the packing flag raised.
            EventBus.Instance.Publish(new PackageEvent { PlcIndex = 2, IsCanPackage = true, PackageFinishNo = finishNo });
        }

        private static void Fault(BaseDevice channel, int value)
        {
            // Only the first of the six words carries the fault value. DoDeviceQuery then runs the
            // device's query step on that data.
            channel.PlcDatas.Single().Data = new[] { value, 0, 0, 0, 0, 0 };
            channel.DoDeviceQuery();
        }

        private static void Record(string id, string statusCode, int statusType, DateTime happen, DateTime? end)
        {
            // isaffectint is 1 only for type 1 records. A null end is stored as DBNull, so the
            // record stays open.
            Line.Execute("INSERT INTO sort_record (id, batchid, statuscode, statustype, isaffectint, happentm, endtm) VALUES (@id, @b, @code, @type, @affect, @happen, @end)",
                new SqlParameter("@id", id), new SqlParameter("@b", Line.BatchId), new SqlParameter("@code", statusCode), new SqlParameter("@type", statusType),
                new SqlParameter("@affect", statusType == 1 ? 1 : 0), new SqlParameter("@happen", happen), new SqlParameter("@end", (object)end ?? DBNull.Value));
        }

        private static string States()
        {
            // string_agg joins the states in serialno and then sublinecode order, so each position
            // in the string always maps to the same row.
            return (string)Line.Scalar("SELECT string_agg(state::text, ',' ORDER BY serialno, sublinecode) FROM sort_ordermas");
        }

        private static string PackageStates()
        {
            return (string)Line.Scalar("SELECT string_agg(state::text, ',' ORDER BY packageno, station) FROM sort_packagemas");
        }
    }
}
