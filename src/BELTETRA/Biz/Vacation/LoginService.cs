using System;
using BELTETRA.Core;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 登录账号
    /// </summary>
    public class LoginService
    {
        /// <summary>
        /// 登录 Id 对应的员工 Id
        /// </summary>
        public Guid? GetModelById(Guid loginId)
        {
            using (var db = DBTools.Open())
                return db.ExecuteScalar<Guid?>("select EmployeeId from Employee where LoginId = @loginId", new { loginId });
        }
    }
}
