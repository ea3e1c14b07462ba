/*
 * Reads and updates order records of the batch held in IdHelper.BatchId. It lists headers by
 * serial number or state, finds the next serial number still below DownFinish, and loads detail
 * lines. State changes are stamped with IdHelper.DateTimeNow.
 */
using Com.Sorting.Domain;
using Com.Sorting.Param;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Com.Sorting.Repository
{
    public class OrderRepo:IOrderRepo
    {
        /// <summary>
        /// Returns all headers sharing one serialNo in the current batch; only the selected columns
        /// are filled in each orderMas.
        /// </summary>
        public List<orderMas> GetListBySerialNo(int serialNo)
        {
            string sql = string.Format(
                @"select id,serialNo,subLineCode,subLineQty,totalQty,state from sort_ordermas
                    where batchId = '{0}' and serialNo = {1}"
                , IdHelper.BatchId,serialNo);
            return SqlHelperFactory.GetHelper().GetList<orderMas>(sql).ToList();
        }

        /// <summary>
        /// Returns the lowest serialNo above finishNo whose order is still below DownFinish, or 0
        /// when no such order is left. An empty subLineList applies no subline filter.
        /// </summary>
        public int GetCurSerialNo(int finishNo,List<int> subLineList)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(string.Format(
                @"select top 1 serialNo from sort_ordermas 
                    where batchId = '{0}' and serialNo > {1} and state < {2} "
                , IdHelper.BatchId, finishNo, (int)EmOrderMasState.DownFinish));
            object val;
            // subLineList must not be null, because its Count is read directly.
            if (subLineList.Count > 0)
            {
                // Each code is appended with a trailing comma and the last comma is removed, so
                // [1, 3] yields in (1,3).
                sql.Append(" AND sublinecode in (");
                foreach (var item in subLineList)
                {
                    sql.AppendFormat("{0},",item);
                }
                sql=sql.Remove(sql.Length - 1,1);
                sql.Append(")");
            }
            sql.Append(" order by serialNo ");
            // top 1 with the ascending order picks the smallest matching serialNo; a null or empty
            // scalar becomes 0.
            val = SqlHelperFactory.GetHelper().ExecuteScalar(sql.ToString());
            if (val == null || string.IsNullOrEmpty(val.ToString()))
            { return 0; }
            return Convert.ToInt32(val);
        }

        /// <summary>
        /// Returns id and subLineCode of every order at or below serialNo, not only equal to it,
        /// whose state equals the given value.
        /// </summary>
        public List<orderMas> GetListByState(int serialNo,int state)
        {
            string sql = string.Format(
                @"select id,subLineCode from sort_ordermas 
                    where batchId = '{0}' and serialNo <= {1} and state = {2} "
                ,IdHelper.BatchId,serialNo,state);
            return SqlHelperFactory.GetHelper().GetList<orderMas>(sql).ToList();
        }

        public List<orderDet> GetDetailListById(string id)
        {
            string sql = "select channelCode,qty  from sort_orderDet where  ordermasId = '"+SqlText.Escape(id)+"'";
            return SqlHelperFactory.GetHelper().GetList<orderDet>(sql).ToList();
        }

        /// <summary>
        /// Sets state and the sort timestamp for one order; true when at least one row changed.
        /// </summary>
        public bool UpdateOrder(string id,int state)
        {
            string sql = string.Format(
                @"update sort_ordermas set state = {0},sorttm = '{1}' where id = '{2}'"
                , state,IdHelper.DateTimeNow, SqlText.Escape(id));
            return SqlHelperFactory.GetHelper().ExecuteNonQuery(sql)>0;
        }
        /// <summary>
        /// Marks one order as Print and stamps printtm, leaving sorttm unchanged.
        /// </summary>
        public bool UpdateOrderPrint(string id)
        {
            int state = (int)EmOrderMasState.Print;
            string sql = string.Format(
                @"UPDATE sort_ordermas SET state = {0},printtm='{1}' 
                    WHERE  id = '{2}'", state, IdHelper.DateTimeNow, SqlText.Escape(id));
            return SqlHelperFactory.GetHelper().ExecuteNonQuery(sql) > 0;
        }
    }

    

    
}
