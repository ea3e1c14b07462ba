/*
 * Runs raw SQL and returns a DataTable, a typed list built through new(), or one scalar object.
 */
using System.Collections.Generic;
using System.Data;

namespace Com.Sorting.Domain
{
    public interface IQueryRepo
    {
        DataTable CommonQuery<T>(string sql,T t) where T : class;

        DataTable CommonQuery(string sql);

        List<T> CommonQueryList<T>(string sql) where T : class, new();

        object CommonQueryScalar(string sql);
    }
}
