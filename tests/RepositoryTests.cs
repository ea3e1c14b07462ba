/*
 * Checks the repository queries the sorting line depends on, using the sample batch that
 * Line.Reset loads. The tests cover which serial number and path are current, batch start and
 * sorted counts, the state rewrites done when sorting resumes, and batch deletion. Each test puts
 * the data into the state it needs with direct statements through Line.Execute and reads results
 * back with Line.Scalar. States flattens a table's state column into one comma list in a fixed
 * order, so all expected states can be compared as one string.
 */
using Com.Sorting.Domain;
using Com.Sorting.Repository;
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;

namespace Com.Sorting.Tests
{
    /// <summary>
    /// Repository rules the line rests on, on the sample batch in PostgreSQL.
    /// </summary>
    public class RepositoryTests
    {
        public RepositoryTests()
        {
            // Each fact begins from the same reloaded batch, so the counts and serial numbers
            // asserted below hold for that test alone.
            Line.Reset();
        }

        [Fact]
        public void CurrentSerialNoSkipsFinishedOrdersAndOtherSubLines()
        {
            var repo = new OrderRepo();
            Assert.Equal(1, repo.GetCurSerialNo(0, new List<int> { 1, 2 }));
            Assert.Equal(3, repo.GetCurSerialNo(0, new List<int> { 3 }));
            Assert.Equal(4, repo.GetCurSerialNo(2, new List<int> { 1, 2 }));
            Assert.Equal(0, repo.GetCurSerialNo(4, new List<int> { 1, 2 }));

            Line.Execute("UPDATE sort_ordermas SET state = 2 WHERE serialno = 1");
            Assert.Equal(2, repo.GetCurSerialNo(0, new List<int> { 1, 2 }));
            // Once serial 1 is at state 2 it is skipped. An empty sub-line list still yields 2, so
            // it does not filter out every row.
            Assert.Equal(2, repo.GetCurSerialNo(0, new List<int>()));
        }

        [Fact]
        public void CurrentPathIsTheFirstUnsortedThenTheLastStarted()
        {
            var repo = new PathRepo();
            // With nothing sorted the current path is L01. The overload taking 4 returns a path
            // whose name and quantity of 4 match the sample data.
            Assert.Equal("L01", repo.getCurPathInfo().pathCode);
            var path = repo.getCurPathInfo(4);
            Assert.Equal("西线", path.pathName);
            Assert.Equal(4, path.qty);

            Line.Execute("UPDATE sort_ordermas SET state = 3 WHERE pathcode = 'L01'");
            // After all L01 orders reach state 3, L02 becomes current and L01 counts 10 sorted.
            Assert.Equal("L02", repo.getCurPathInfo().pathCode);
            Assert.Equal(10, repo.getSortedQty("L01"));

            Line.Execute("UPDATE sort_ordermas SET state = 3");
            // When every order is sorted no unsorted path remains, and the last started path, L02,
            // is returned.
            Assert.Equal("L02", repo.getCurPathInfo().pathCode);
        }

        [Fact]
        public void BatchStartsSortingAndCountsPrintedOrders()
        {
            var repo = new BatchRepo();
            var batch = repo.Get();
            Assert.Equal(Line.BatchId, batch.id);
            Assert.Equal((int)EmBatchState.WaitSort, batch.state);
            Assert.Null(batch.beginTm);
            Assert.Equal(14, batch.qty);

            Assert.True(repo.UpdateBeginSort(batch.id));
            batch = repo.Get();
            Assert.Equal((int)EmBatchState.Sorting, batch.state);
            Assert.NotNull(batch.beginTm);
            // An unknown id changes no row, and the update returns false.
            Assert.False(repo.UpdateBeginSort("unknown"));

            Assert.Equal(0, repo.GetSortedQty());
            Line.Execute("UPDATE sort_ordermas SET state = 3 WHERE serialno = 1");
            Line.Execute("UPDATE sort_ordermas SET state = 2 WHERE serialno = 2");
            // Serial 1 at state 3 and serial 2 at state 2 together give 5, so both states count as
            // sorted.
            Assert.Equal(5, repo.GetSortedQty());
        }

        [Fact]
        public void ResumeSetsOrdersTagsAndPackagesAroundTheResumePoint()
        {
            var repo = new ResumeSortRepo();
            // The minimums come back as objects and are converted. K002 starts at serial 2 and
            // package 1, and an unknown customer gives null.
            Assert.Equal(2, System.Convert.ToInt32(repo.GetMinSerialNoByCust("K002")));
            Assert.Equal(1, System.Convert.ToInt32(repo.GetMinPackageNoByCust("K002")));
            Assert.Null(repo.GetMinSerialNoByCust("nobody"));
            Assert.Equal(3, System.Convert.ToInt32(repo.GetMaxPackageNo("4")));

            Line.Execute("UPDATE sort_ordermas SET state = 3, sorttm = getdate(), printtm = getdate()");
            Line.Execute("UPDATE sort_packagemas SET state = 2");
            // Resuming from serial 2 and package 2 keeps earlier order rows at 2 and resets later
            // ones to 0 with their sort and print times cleared. Earlier packages go to 1, the
            // others to 0, and five tags move to state 4.
            Assert.True(repo.UpdateResumeOrder(2, 2));
            Assert.Equal("2,2,0,0,0,0", States("sort_ordermas"));
            Assert.Equal(0L, Line.Scalar("SELECT count(*) FROM sort_ordermas WHERE serialno >= 2 AND (sorttm IS NOT NULL OR printtm IS NOT NULL)"));
            Assert.Equal("1,1,0,0", States("sort_packagemas"));
            Assert.Equal(5L, Line.Scalar("SELECT count(*) FROM sort_tag WHERE state = 4"));

            // Finishing through serial 4 and package 3 sets only the last order row to 2 and the
            // last package to 1.
            Assert.True(repo.UpdateResumeFinishOrder(4, 3));
            Assert.Equal("2,2,0,0,0,2", States("sort_ordermas"));
            Assert.Equal("1,1,0,1", States("sort_packagemas"));
        }

        [Fact]
        public void DeleteSortDataRemovesOnlyThatBatch()
        {
            // One row in this batch and one path in another batch show that the delete is limited
            // by batch id.
            Line.Execute("INSERT INTO sort_record (id, batchid, statuscode) VALUES ('R1', @batchId, '9002')", new SqlParameter("@batchId", Line.BatchId));
            Line.Execute("INSERT INTO sort_path (id, batchid, pathcode) VALUES ('P9', 'other', 'L09')");

            Assert.True(new DownRepo().DeleteSortData(Line.BatchId));

            // The counts across all batch tables must add up to zero. Only sort_path is filtered
            // by batch, because the other batch's path must survive.
            Assert.Equal(0L, Line.Scalar(@"SELECT (SELECT count(*) FROM sort_batch) + (SELECT count(*) FROM sort_channel) + (SELECT count(*) FROM sort_product)
                + (SELECT count(*) FROM sort_cust) + (SELECT count(*) FROM sort_path WHERE batchid = @b) + (SELECT count(*) FROM sort_ordermas)
                + (SELECT count(*) FROM sort_orderdet) + (SELECT count(*) FROM sort_tag) + (SELECT count(*) FROM sort_packagemas)
                + (SELECT count(*) FROM sort_packagedet) + (SELECT count(*) FROM sort_record)", new SqlParameter("@b", Line.BatchId)));
            Assert.Equal(1L, Line.Scalar("SELECT count(*) FROM sort_path"));
        }

        private static string States(string table)
        {
            // Order rows are sorted by serial number then sub-line, and package rows by package
            // number then station, to match the order of the expected strings.
            return (string)Line.Scalar($"SELECT string_agg(state::text, ',' ORDER BY {(table == "sort_ordermas" ? "serialno, sublinecode" : "packageno, station")}) FROM {table}");
        }
    }
}
