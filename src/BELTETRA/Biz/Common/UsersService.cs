/*
 * Looks up an employee's name by login id with one scalar query.
 */
using System;
using BELTETRA.Core;
using Dapper;

namespace BELTETRA.Biz.Common
{
    /// <summary>
    /// 系统用户
    /// </summary>
    public class UsersService
    {
        /// <summary>
        /// 按登录 Id 取员工姓名
        /// </summary>
        public string GetNameById(Guid loginId)
        {
            // ExecuteScalar gives null when no Employee row has this LoginId.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<string>("select Name from Employee where LoginId = @loginId", new { loginId });
        }
    }
}
