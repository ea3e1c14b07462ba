/*
 * Reads and updates sort_tag rows, either one tag by id, or the current batch's tags for one
 * serial number or up to a serial number.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Com.Common;
using Com.Sorting.Domain;
using Com.Sorting.Param;
using System.Linq;

namespace Com.Sorting.Repository
{
    public class TagRepo : ITagRepo
    {
        public List<tag> GetTagListBySerialNo(int serialNo)
        {
            var sql = string.Format(@"SELECT t.serialNo,t.packageNo,t.productCode,t.sequence,t.state
                        FROM  sort_tag t
                        WHERE batchId = '{0}' and t.serialNo = {1} ", IdHelper.BatchId, serialNo);

            return SqlHelperFactory.GetHelper().GetList<tag>(sql).ToList();
        }

        public bool UpdateTag(string id, int state)
        {
            var sql = string.Format(@"update sort_tag set state = {0} where id = @id", state);

            return SqlHelperFactory.GetHelper().ExecuteNonQuery(sql,
                new SqlParameter("@id", id ?? string.Empty)) > 0;
        }

        /// <summary>
        /// Moves tags with a serial number up to serialNo that are in the Sorted state to the given
        /// state; tags in any other state stay as they are. Returns false when none matched.
        /// </summary>
        public bool UpdateTagPrint(int serialNo, int state)
        {
            var sql = string.Format(@"update sort_tag set state = {2} 
                         where batchId = '{0}' and serialNo <= {1} and state = {3}", IdHelper.BatchId, serialNo, state, (int)EmTagState.Sorted);

            return SqlHelperFactory.GetHelper().ExecuteNonQuery(sql) > 0;
        }

        /// <summary>
        /// Sets every tag up to serialNo to Sorted regardless of its current state, including tags
        /// already past Sorted.
        /// </summary>
        public bool UpdateTagOutFinish(int serialNo)
        {
            var sql = string.Format(@"update sort_tag set state = {0} 
                         where batchId = '{1}' and serialNo <= {2} ", (int)EmTagState.Sorted, IdHelper.BatchId, serialNo);
            return SqlHelperFactory.GetHelper().ExecuteNonQuery(sql) > 0;
        }
    }
}
