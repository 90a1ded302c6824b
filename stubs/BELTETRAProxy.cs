// Stand-in for the company's central staff sign-in and permission service, which is not part of
// this program. It answers from the Employee, Role, EmployeeRole, SysFunction and RoleFunction
// tables of the site's own database (db/01-system.sql).
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Model.System;
using Dapper;

namespace BELTETRA.BIZ.Proxy
{
    public class BELTETRAProxy
    {
        /// <summary>
        /// 0 登录成功（model 填入员工信息），1 用户名错误，2 密码错误
        /// </summary>
        public int LoginValidate(ref LoginModel model)
        {
            using (var db = DBTools.Open())
            {
                var found = db.QueryFirstOrDefault<LoginModel>(
                    "select EmployeeId, LoginId, Code, Name, Logincode, Password from Employee where Logincode = @Logincode",
                    new { Logincode = model.Logincode.ToTrim() });
                if (found == null)
                    return 1;
                if (Security.ToDecrypt(found.Password) != (model.Password ?? string.Empty))
                    return 2;
                model = found;
                return 0;
            }
        }

        public EmployeeModel GetEmployeeByeEmployeeId(Guid employeeId)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<EmployeeModel>(
                    "select EmployeeId, LoginId, Code, Name from Employee where EmployeeId = @employeeId", new { employeeId });
        }

        public List<RoleModel> GetEmployeeRoles(Guid employeeId)
        {
            using (var db = DBTools.Open())
                return db.Query<RoleModel>(
                    "select r.RoleId, r.RoleName from Role r join EmployeeRole er on er.RoleId = r.RoleId where er.EmployeeId = @employeeId",
                    new { employeeId }).ToList();
        }

        public List<FunctionModel> GetPremissionByUser(Guid employeeId)
        {
            using (var db = DBTools.Open())
                return db.Query<FunctionModel>(
                    "select distinct f.FunctionId, f.Name, f.Url, f.SortNo, f.IsMenu from SysFunction f join RoleFunction rf on rf.FunctionId = f.FunctionId join EmployeeRole er on er.RoleId = rf.RoleId where er.EmployeeId = @employeeId order by f.SortNo",
                    new { employeeId }).ToList();
        }

        public int ModifyLoginPassword(string password, Guid loginId)
        {
            using (var db = DBTools.Open())
                return db.Execute("update Employee set Password = @Password where LoginId = @loginId",
                    new { Password = Security.ToEncrypt(password), loginId });
        }
    }
}
