/*
 * Prepares a restart of sorting in the current batch from a chosen customer or order. The Min
 * lookups find a customer's first package number and first order serial number, and
 * GetMaxPackageNo finds the last package holding a given order. UpdateResumeOrder or
 * UpdateResumeFinishOrder then rewrite the states of orders, tags and packages on either side of
 * those numbers in one batched command.
 */
using Com.Sorting.Domain;
using Com.Sorting.Param;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace Com.Sorting.Repository
{
    public class ResumeSortRepo : IResumeSortRepo
    {
        /// <summary>
        /// The raw scalar is returned, which is a database null when the customer has no rows, so
        /// callers must check it before converting.
        /// </summary>
        public object GetMinPackageNoByCust(string custCode)
        {
            var sql = string.Format(@"select MIN(m.packageno)  from sort_packagemas m,sort_packagedet d
                where m.id = d.masid and m.batchid='{0}' and  d.custcode = @custCode ", IdHelper.BatchId);
            return SqlHelperFactory.GetHelper().ExecuteScalar(sql,
                new SqlParameter("@custCode", custCode ?? string.Empty));
        }
        public object GetMinSerialNoByCust(string custCode)
        {
            var sql = string.Format(@"select MIN(serialNo) from sort_ordermas 
            where batchid = '{0}' and custcode = @custCode ", IdHelper.BatchId);

            return SqlHelperFactory.GetHelper().ExecuteScalar(sql,
                new SqlParameter("@custCode", custCode ?? string.Empty));
        }

        public bool UpdateResumeOrder(int serialNo, int packageNo)
        {
            var built = new StringBuilder();
            // Splits the batch at serialNo. Orders and tags from it onward go to state 0, and
            // those orders lose their sort and print times. Earlier orders get state 2 and earlier
            // tags state 4; exportno becomes 1 on every order. Example: serialNo 50 resets 50 and
            // up and marks 1 to 49.
            built.AppendFormat(@"update sort_ordermas set state = 0,sorttm=null,printtm=null,exportno=1
            where batchid='{0}' and serialNo >= {1};
                update sort_ordermas set state = 2,exportno=1 where batchid='{0}' and serialNo < {1};
                update sort_tag set state = 0 where batchid='{0}' and serialno >= {1};
                update sort_tag set state = 4 where batchid='{0}' and serialno < {1};", IdHelper.BatchId, serialNo);

            // Packages are split the same way at packageNo, which the caller passes separately
            // from serialNo.
            built.AppendFormat(@"update sort_packagemas set state = 0,sortTm=null,exportno=1
                where batchid='{0}'and packageno >= {1};
                update sort_packagemas set state = 1,exportno=1  where batchid='{0}'and packageno < {1}; ", IdHelper.BatchId, packageNo);
            return SqlHelperFactory.GetHelper().ExecuteNonQuery(built.ToString()) > 0;
        }

        public object GetMaxPackageNo(string serialNo)
        {
            var sql = string.Format(@"select max(packageno) from sort_packagemas 
                    where id in(
                        select masid from sort_packagedet where batchid = '{0}' and serialNo = @serialNo
                    )  and batchid = '{0}' ", IdHelper.BatchId);
            return SqlHelperFactory.GetHelper().ExecuteScalar(sql,
                new SqlParameter("@serialNo", serialNo ?? string.Empty));
        }

        public bool UpdateResumeFinishOrder(int serialNo, int packageNo)
        {
            var built = new StringBuilder();
            // Only rows from the cut point onward change here; earlier rows, times and exportno
            // are left as they are.
            built.AppendFormat(@"update sort_ordermas set state = 2 where batchid = '{0}' and serialNo >= {1} ;", IdHelper.BatchId, serialNo);
            built.AppendFormat(@"update sort_packagemas set state = 1 where batchid = '{0}' and packageno >= {1} ;", IdHelper.BatchId, packageNo);

            return SqlHelperFactory.GetHelper().ExecuteNonQuery(built.ToString()) > 0;
        }
    }
}
