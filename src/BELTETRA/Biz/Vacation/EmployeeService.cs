using System;
using BELTETRA.Core;
using BELTETRA.Model.System;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 员工
    /// </summary>
    public class EmployeeService
    {
        /// <summary>
        /// 按员工 Id 或登录 Id 取员工，没有时为 null
        /// </summary>
        public EmployeeModel GetEmployeeById(Guid id)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<EmployeeModel>("select EmployeeId, LoginId, Code, Name from Employee where EmployeeId = @id or LoginId = @id", new { id });
        }
    }
}
