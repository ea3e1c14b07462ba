/*
 * Builds a new SqlHelper over the "SortingDb" connection string from the application config file
 * on each call.
 */
using Com.Common;
using System.Configuration;

namespace Com.Sorting.Param
{
    /// <summary>
    /// 数据库帮助类工厂
    /// </summary>
    public static class SqlHelperFactory
    {
        /// <summary>
        /// 使用app.config中的连接字符串
        /// </summary>
        public static SqlHelper GetHelper()
        {
            return new SqlHelper(ConfigurationManager.ConnectionStrings["SortingDb"].ConnectionString);
        }
    }
}
