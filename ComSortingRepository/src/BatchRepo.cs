/*
 * Reads and updates the sort_batch row for the current line and sums the sorted quantity of the
 * current batch, fetching a helper from SqlHelperFactory on each call. Get looks the batch up by
 * IdHelper.LineCode, UpdateBeginSort moves a batch to the Sorting state with a start time, and
 * UpdateEndSort writes the closing figures. Both updates stamp IdHelper.DateTimeNow and report
 * success as at least one affected row.
 */
using Com.Sorting.Domain;
using Com.Sorting.Param;
using System;
using System.Data.SqlClient;
using System.Linq;

namespace Com.Sorting.Repository
{
    public class BatchRepo : IBatchRepo
    {
        /// <summary>
        /// Probes the database with a trivial query. It returns true only when the scalar's string
        /// form is "1", and any exception becomes false instead of propagating, so a caller gets a
        /// plain yes/no.
        /// </summary>
        public bool GetDbConnect()
        {
            try
            {
                string strSql = "select 1";
                object obj = SqlHelperFactory.GetHelper().ExecuteScalar(strSql);
                if (obj != null && obj.ToString().Equals("1"))
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the first row the query yields for IdHelper.LineCode, or null when no row
        /// matches, so callers must check for null.
        /// </summary>
        public batch Get()
        {
            batch batch = null;
            var sql = @"SELECT top 1 id,orderdate,linecode,batchcode,state,qty,begintm,endtm,sorttm,
                         faulttm,pausetm,avgefficency,sortefficency,custnum 
                         FROM sort_batch WHERE lineCode = @lineCode  ";
            var batchs = SqlHelperFactory.GetHelper().GetList<batch>(sql,
                new SqlParameter("@lineCode", IdHelper.LineCode));
            if (batchs != null && batchs.Count() > 0)
            {
                batch = batchs.First();
            }
            return batch;
        }


        /// <summary>
        /// 获取已分拣数量
        /// </summary>
        public int GetSortedQty()
        {
            //根据订单明细已分拣数量 (1:待发布，2:已发布，3:分拣中，4：分拣结束)
            var sql = string.Format(@"SELECT ISNULL(SUM(sublineqty),0) AS qty
                       FROM sort_ordermas
                       WHERE state = {0} AND batchId = @batchId", (int)EmBatchState.Sorting);
            // Order rows count only when their state equals the numeric value of
            // EmBatchState.Sorting, and ISNULL turns an empty sum into 0. A null IdHelper.BatchId
            // is sent as an empty string rather than DBNull.
            return SqlHelperFactory.GetHelper().ExecuteScalar<int>(sql,
                new SqlParameter("@batchId", IdHelper.BatchId ?? string.Empty));
        }

        /// <summary>
        /// Stamps the start time and moves the batch to Sorting. Returns false when no row has this
        /// id.
        /// </summary>
        public bool UpdateBeginSort(string batchId)
        {
            var sql = string.Format(@"update sort_batch
                        set begintm = @beginTm,state = {0} where id = @id", (int)EmBatchState.Sorting);
            return SqlHelperFactory.GetHelper().ExecuteNonQuery(sql,
                new SqlParameter("@beginTm", IdHelper.DateTimeNow),
                new SqlParameter("@id", batchId ?? string.Empty)) > 0;
        }

        public bool UpdateEndSort(batch entity)
        {
            var sql = @"update sort_batch 
                        set endtm = @endTm,state = @state,faulttm = @faultTm,pausetm = @pauseTm,
                            avgefficency = @avgEfficency,sortefficency = @sortEfficency,sorttm = @sortTm
                        where id = @id";
            // state, fault and pause times, efficiencies and sortTm come from entity, while endtm
            // is always the current time. A null entity.id is sent as an empty string.
            return SqlHelperFactory.GetHelper().ExecuteNonQuery(sql,
                new SqlParameter("@endTm", IdHelper.DateTimeNow),
                new SqlParameter("@state", entity.state),
                new SqlParameter("@faultTm", entity.faultTm),
                new SqlParameter("@pauseTm", entity.pauseTm),
                new SqlParameter("@avgEfficency", entity.avgEfficency),
                new SqlParameter("@sortEfficency", entity.sortEfficency),
                new SqlParameter("@sortTm", entity.sortTm),
                new SqlParameter("@id", entity.id ?? string.Empty)) > 0;
        }
    }
}
