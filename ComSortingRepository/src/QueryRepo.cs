/*
 * Runs SQL text supplied by callers through the shared SqlHelper, returning a DataTable, a typed
 * list or a single scalar.
 */
using System.Collections.Generic;
using System.Data;
using Com.Common;
using Com.Sorting.Domain;
using Com.Sorting.Param;
using System.Linq;
using System.Data.Common;

namespace Com.Sorting.Repository
{
    public class QueryRepo : IQueryRepo
    {
        #region CommonQuery

        /// <summary>
        /// The sql must hold a {0} placeholder, which string.Format replaces with the filter
        /// SqlFilterHelper builds from t. Only the first table of the result set is returned.
        /// </summary>
        public DataTable CommonQuery<T>(string sql, T t) where T : class
        {
            SqlHelper helper = SqlHelperFactory.GetHelper();

            string filter = SqlFilterHelper.GetFilter<T>(t);
            sql = string.Format(sql, filter);

            return helper.ExecuteDataSet(sql).Tables[0];
        }

        public DataTable CommonQuery(string sql)
        {
            return SqlHelperFactory.GetHelper().ExecuteDataSet(sql).Tables[0];
        }

        public List<T> CommonQueryList<T>(string sql) where T : class ,new()
        {
            return SqlHelperFactory.GetHelper().GetList<T>(sql).ToList();
        }

        public object CommonQueryScalar(string sql)
        {
            return SqlHelperFactory.GetHelper().ExecuteScalar(sql);
        }
        #endregion
    }
}
