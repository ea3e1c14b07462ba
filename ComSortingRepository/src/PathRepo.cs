/*
 * Serves path data for the current batch. The plain path list is cached per batch id through
 * BasicDataCache, with QueryFromDb supplying its rows. getCurPathInfo, getSortedQty and
 * addSortProgress query or write sort_ordermas, sort_path and io_sortprogress directly.
 * getCurPathInfo finds the path the sorting is on, and getSortedQty and addSortProgress let a
 * caller measure and record per-path progress.
 */
using Com.Common;
using Com.Sorting.Domain;
using Com.Sorting.Param;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Com.Sorting.Repository
{
    public class PathRepo : BasicDataCache<path>, IPathRepo
    {
        /// <summary>
        /// Uses the current batch id as the cache key, so the entry read depends on
        /// IdHelper.BatchId at call time.
        /// </summary>
        public List<path> GetList()
        {
            return base.GetList(IdHelper.BatchId);
        }
        /// <summary>
        /// Override that loads every path of the given batch from sort_path, with no filter on
        /// state.
        /// </summary>
        protected override List<path> QueryFromDb(string batchId)
        {
            string sql = string.Format(@"SELECT pathcode,pathname,qty,state
                    FROM sort_path WHERE batchid = '{0}'", batchId);
            return SqlHelperFactory.GetHelper().GetList<path>(sql).ToList();
        }
        /// <summary>
        /// 获取正在分拣批次的路径信息
        /// </summary>
        public path getCurPathInfo(int serialNo = -1)
        {
            /** 找出没有分拣的第一个路径 **/
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(@"SELECT TOP 1 m.pathcode,m.pathname,sp.qty
                    FROM sort_ordermas m 
                    INNER JOIN sort_path sp ON m.pathcode = sp.pathcode and sp.batchid = m.batchid 
                    WHERE m.batchid = '{0}' ", IdHelper.BatchId);
            // With a serial number given, the query looks up that one order's path; without one,
            // it takes the lowest-serial order whose state is 0.
            if (serialNo != -1)
                sb.AppendFormat(" AND m.serialNo = {0} ", serialNo);
            else
                sb.AppendFormat(" AND m.state = 0 ");
            sb.Append(" ORDER BY m.serialNo ");
            SqlHelper helper = SqlHelperFactory.GetHelper();
            var list = helper.GetList<path>(sb.ToString());
            if (list != null && list.Count() > 0)
                return list.First();
            /** 找出分拣中的最后一个路径 **/
            sb.Clear();
            sb.AppendFormat(@"SELECT TOP 1 m.pathcode,m.pathname,sp.qty
                    FROM sort_ordermas m 
                    INNER JOIN sort_path sp ON m.pathcode = sp.pathcode and sp.batchid = m.batchid
                    WHERE m.batchid = '{0}' ", IdHelper.BatchId);
            if (serialNo != -1)
                sb.AppendFormat(" AND m.serialNo = {0} ", serialNo);
            else
                sb.AppendFormat(" AND m.state != 0 ");
            sb.Append(" ORDER BY m.serialNo DESC ");
            list = helper.GetList<path>(sb.ToString());
            if (list != null && list.Count() > 0)
                return list.First();

            // Reached only when no order of the batch joins to a path in sort_path.
            return null;
        }

        /// <summary>
        /// Adds up sublineqty of this path's orders in the current batch that are in the Print
        /// state; ISNULL makes the result 0 instead of null when none match.
        /// </summary>
        public int getSortedQty(string pathCode)
        {
            string sql = string.Format(@"SELECT ISNULL(SUM(so.sublineqty),0) AS qty
                    FROM sort_ordermas so
                    WHERE so.state = {0} AND  so.batchid = '{1}' AND so.pathcode = @pathCode", (int)EmOrderMasState.Print, IdHelper.BatchId);

            return SqlHelperFactory.GetHelper().ExecuteScalar<int>(sql,
                new SqlParameter("@pathCode", pathCode ?? string.Empty));
        }

        public bool addSortProgress(sortProgress progress)
        {
            // The row id is a new GUID with its hyphens removed, 32 hex characters. createtime
            // comes from the database clock through GETDATE, not from the application.
            string sql = string.Format(@"INSERT INTO io_sortprogress
                        (id,batchid,pathcode,qty,sortedqty,pathqty,pathsortedqty,createtime)
                        VALUES
                        ('{0}',@batchId,@pathCode,{1},{2},{3},{4},GETDATE())", Guid.NewGuid().ToString().Replace("-", ""),
                        progress.qty, progress.sortedQty, progress.pathQty, progress.pathSortedQty);
            return SqlHelperFactory.GetHelper().ExecuteNonQuery(sql,
                new SqlParameter("@batchId", progress.batchId ?? string.Empty),
                new SqlParameter("@pathCode", progress.pathCode ?? string.Empty)) > 0;
        }

    }
}
