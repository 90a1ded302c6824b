/*
 * Central MySQL access. Every service call opens a fresh connection here. Paging wraps the SQL
 * once for a count, then appends order by and limit. Codes are drawn from named sequences. Callers
 * own each connection that Open returns and must dispose it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Dapper;
using MySqlConnector;

namespace BELTETRA.Core
{
    /// <summary>
    /// 数据库访问：连接字符串取自 Web.config 的 "Vacation"
    /// </summary>
    public static class DBTools
    {
        public static MySqlConnection Open()
        {
            // Throws NullReferenceException when the "Vacation" connection string is missing.
            var settings = new MySqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["Vacation"].ConnectionString);
            var port = ConfigurationManager.AppSettings["DbPort"];
            // An optional DbPort setting overrides the port in the connection string; a
            // non-numeric value makes uint.Parse throw.
            if (!string.IsNullOrEmpty(port)) settings.Port = uint.Parse(port);
            var connection = new MySqlConnection(settings.ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// 分页查询：sql 为不含 limit 的查询，页码从 1 开始
        /// </summary>
        public static PagedList<T> QueryPaged<T>(string sql, object param, string orderBy, int pagedIndex, int pagedSize)
        {
            // Page numbers below 1 become 1; pagedSize is not checked.
            if (pagedIndex < 1) pagedIndex = 1;
            using (var db = Open())
            {
                // The count runs on the unpaged sql, so total is the full number of matches: 23
                // rows at size 10 give total 23, while page 3 holds 3 rows.
                var total = db.ExecuteScalar<int>("select count(*) from (" + sql + ") t", param);
                var args = new DynamicParameters(param);
                // Page 3 at size 10 gives offset 20.
                args.Add("PagedOffset", (pagedIndex - 1) * pagedSize);
                args.Add("PagedSize", pagedSize);
                // orderBy is concatenated into the SQL text as it is, so it must be a valid order
                // by list for the wrapped query's columns.
                var rows = db.Query<T>(sql + " order by " + orderBy + " limit @PagedOffset, @PagedSize", args);
                return new PagedList<T>(rows, pagedIndex, pagedSize, total);
            }
        }

        /// <summary>
        /// 取单号：种类 key 加序列 SeqNo{key} 的下一个值（8 位）
        /// </summary>
        public static string GetSeqNo(string key)
        {
            // The key is concatenated into the sequence name, so only letters and digits are
            // accepted. "FJ" with next value 42 gives "FJ00000042".
            if (!key.All(char.IsLetterOrDigit)) throw new ArgumentException("key");
            using (var db = Open())
                return key + db.ExecuteScalar<long>("select nextval(SeqNo" + key + ")").ToString("D8");
        }

        /// <summary>
        /// 数据库时间
        /// </summary>
        public static DateTime GetSysDate()
        {
            using (var db = Open())
                return db.ExecuteScalar<DateTime>("select now()");
        }
    }
}
