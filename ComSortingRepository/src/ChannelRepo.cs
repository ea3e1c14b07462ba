/*
 * Reads sort_channel rows for the current batch. GetList goes through BasicDataCache, so the first
 * call for a batch id runs QueryFromDb and later calls reuse the cached list.
 * GetListWithProductName and the two quantity methods query the database on every call. The
 * quantity methods split a channel's order-detail quantity by order state: state 0 is counted as
 * not sorted, and any other non-null state is counted as sorted.
 */
using Com.Sorting.Domain;
using Com.Sorting.Param;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Com.Sorting.Repository
{
    public class ChannelRepo : BasicDataCache<channel>, IChannelRepo
    {
        /// <summary>
        /// 获取烟仓列表（需要持久同一批次数据）
        /// </summary>
        /// <returns></returns>
        public List<channel> GetList()
        {
            // The cache dictionary is a static field of BasicDataCache<channel>, so every
            // ChannelRepo instance shares it and callers receive the same list instance. Later
            // changes to sort_channel for this batch stay invisible until Invalidate is called
            // with its id.
            return GetList(IdHelper.BatchId);
        }


        protected override List<channel> QueryFromDb(string batchId)
        {
            string strSql = @"SELECT id,channelcode,productcode,entryqty,mcsdownno,isdynamic,stockqty,qty
                        FROM sort_channel 
                        WHERE batchid = @batchId ";
            // The base class calls this under its lock only when the batch id is not cached yet.
            // An empty result is cached as well, so the query is not repeated for that batch.
            return SqlHelperFactory.GetHelper().GetList<channel>(strSql,
                new SqlParameter("@batchId", batchId ?? string.Empty)).ToList();
        }


        /// <summary>
        /// 获取烟仓扩展带商品名称，LED名称
        /// </summary>
        public List<channel> GetListWithProductName()
        {
            // The returned entryqty is entryqty plus stockQty, not the stored column. productname
            // and ledproductname fall back to productcode when no sort_product row has the same
            // code and batch.
            var sql = @"SELECT sc.channelcode,sc.productcode,(sc.entryqty + sc.stockQty) as entryqty,
                        ISNULL(pp.productname,sc.productcode)AS productname,sc.mcsdownno,sc.isdynamic,sc.stockqty,
                        ISNULL(pp.ledproductname,sc.productcode)AS ledproductname,sc.qty
                        FROM sort_channel sc
                        LEFT JOIN sort_product pp ON pp.productcode = sc.productcode and pp.batchid = sc.batchid
                        WHERE sc.batchid = @batchId";
            return SqlHelperFactory.GetHelper().GetList<channel>(sql,
                new SqlParameter("@batchId", IdHelper.BatchId ?? string.Empty)).ToList();
        }

        /// <summary>
        /// 烟仓未分数量
        /// </summary>
        /// <param name="channelCode"></param>
        /// <returns></returns>
        public int GetNoSortQty(string channelCode)
        {
            int qty = 0;
            try
            {
                var sql = @"SELECT ISNULL(SUM(d.qty),0) FROM
                        sort_ordermas m
                        INNER JOIN sort_orderdet d ON d.ordermasid = m.id
                        WHERE m.state = 0 AND m.batchId = @batchId AND d.channelcode = @channelCode";
                var obj = SqlHelperFactory.GetHelper().ExecuteScalar(sql,
                    new SqlParameter("@batchId", IdHelper.BatchId ?? string.Empty),
                    new SqlParameter("@channelCode", channelCode ?? string.Empty));
                if (obj != null)
                {
                    qty = Convert.ToInt32(obj);
                }
            }
            catch (Exception ex)
            {
                // Failures are only traced and the method returns 0, so a caller cannot tell an
                // error from a channel with nothing left to sort.
                System.Diagnostics.Trace.Write(string.Format("获取烟仓未分拣数量异常,原因：{0}", ex.Message), "error");
            }
            return qty;
        }

        /// <summary>
        /// 已分数量
        /// </summary>
        /// <param name="channelCode"></param>
        /// <returns></returns>
        public int GetSortedQty(string channelCode)
        {
            // Mirrors GetNoSortQty but sums details of orders whose state is not 0. Errors
            // likewise yield 0.
            int qty = 0;
            try
            {
                var sql = @"SELECT ISNULL(SUM(d.qty),0) FROM
                        sort_ordermas m
                        INNER JOIN sort_orderdet d ON d.ordermasid = m.id
                        WHERE m.state != 0 AND m.batchId = @batchId AND d.channelcode = @channelCode";
                var obj = SqlHelperFactory.GetHelper().ExecuteScalar(sql,
                    new SqlParameter("@batchId", IdHelper.BatchId ?? string.Empty),
                    new SqlParameter("@channelCode", channelCode ?? string.Empty));
                if (obj != null)
                {
                    qty = Convert.ToInt32(obj);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.Write(string.Format("获取烟仓已分拣数量异常,原因：{0}", ex.Message), "error");
            }
            return qty;
        }
    }
}
