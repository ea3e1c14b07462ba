// Stand-in for the maker's Com.Common library: SqlHelper runs the project's SQL on PostgreSQL
// through Npgsql, standing in for SQL Server. The given SQL keeps its T-SQL: "SELECT TOP n" is
// rewritten into "LIMIT n" here, and ISNULL and GETDATE are functions the database setup creates.
using Npgsql;
using NpgsqlTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace Com.Common
{
    public class SqlHelper
    {
        private static readonly Regex Top = new Regex(@"^\s*select\s+top\s+(\d+)\s+", RegexOptions.IgnoreCase);

        private readonly string connectionString;

        public SqlHelper(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// Returns the first column of the first row; a database NULL or no row gives null.
        /// </summary>
        public object ExecuteScalar(string sql, params IDataParameter[] parameters)
        {
            return Run(sql, parameters, cmd =>
            {
                var value = cmd.ExecuteScalar();
                return value == DBNull.Value ? null : value;
            });
        }

        public T ExecuteScalar<T>(string sql, params IDataParameter[] parameters)
        {
            var value = ExecuteScalar(sql, parameters);
            return value == null ? default(T) : (T)Convert.ChangeType(value, typeof(T));
        }

        public int ExecuteNonQuery(string sql, params IDataParameter[] parameters)
        {
            return Run(sql, parameters, cmd => cmd.ExecuteNonQuery());
        }

        public DataSet ExecuteDataSet(string sql, params IDataParameter[] parameters)
        {
            return Run(sql, parameters, cmd =>
            {
                var set = new DataSet();
                new NpgsqlDataAdapter(cmd).Fill(set);
                return set;
            });
        }

        /// <summary>
        /// One T per row: each column goes into the property of the same name, in any letter case,
        /// converted to its type. NULL columns and columns without a property are skipped.
        /// </summary>
        public List<T> GetList<T>(string sql, params IDataParameter[] parameters) where T : new()
        {
            return Run(sql, parameters, cmd =>
            {
                var list = new List<T>();
                var properties = typeof(T).GetProperties().Where(p => p.CanWrite)
                    .ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var item = new T();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            if (reader.IsDBNull(i) || !properties.TryGetValue(reader.GetName(i), out var pi))
                            {
                                continue;
                            }
                            var type = Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType;
                            pi.SetValue(item, Convert.ChangeType(reader.GetValue(i), type));
                        }
                        list.Add(item);
                    }
                }
                return list;
            });
        }

        private TResult Run<TResult>(string sql, IDataParameter[] parameters, Func<NpgsqlCommand, TResult> action)
        {
            using (var conn = new NpgsqlConnection(connectionString))
            using (var cmd = new NpgsqlCommand(ToPostgres(sql), conn))
            {
                foreach (var p in parameters ?? new IDataParameter[0])
                {
                    var np = new NpgsqlParameter(p.ParameterName, p.Value ?? DBNull.Value);
                    if (p.Value is string)
                    {
                        // Untyped, so the server reads the text as the column's type.
                        np.NpgsqlDbType = NpgsqlDbType.Unknown;
                    }
                    cmd.Parameters.Add(np);
                }
                conn.Open();
                return action(cmd);
            }
        }

        private static string ToPostgres(string sql)
        {
            var match = Top.Match(sql);
            if (!match.Success)
            {
                return sql;
            }
            return "SELECT " + sql.Substring(match.Length).TrimEnd(' ', '\t', '\r', '\n', ';') + " LIMIT " + match.Groups[1].Value;
        }
    }

    public static class SqlFilterHelper
    {
        /// <summary>
        /// " and name = 'value'" for each [DbFiled] property of t that has a value, quotes doubled.
        /// </summary>
        public static string GetFilter<T>(T t)
        {
            var filter = string.Empty;
            foreach (var pi in typeof(T).GetProperties().Where(p => p.IsDefined(typeof(DbFiledAttribute), true)))
            {
                var value = pi.GetValue(t)?.ToString();
                if (!string.IsNullOrEmpty(value))
                {
                    filter += string.Format(" and {0} = '{1}'", pi.Name, value.Replace("'", "''"));
                }
            }
            return filter;
        }
    }
}
