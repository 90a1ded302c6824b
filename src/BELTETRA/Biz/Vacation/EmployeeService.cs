/*
 * Provides an employee lookup plus two order lists. Both lists reuse
 * DistributorsOrdersService.Query, restricted to customers whose CreateBy is the employee's login
 * id.
 */
using System;
using BELTETRA.Core;
using BELTETRA.Model.System;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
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
            // The same Guid is tried as EmployeeId and as LoginId. If several rows match, the
            // first one returned is used.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<EmployeeModel>("select EmployeeId, LoginId, Code, Name from Employee where EmployeeId = @id or LoginId = @id", new { id });
        }

        /// <summary>
        /// 此登录 Id 添加的客户的订单；all 为真时不分页
        /// </summary>
        public PagedList<VtOrdersModel> GetOrdersByLoginId(Guid loginId, int pagedIndex, DistributorsOrdersQModel model, bool all)
        {
            return DistributorsOrdersService.Query("d.CreateBy = @loginId", new { loginId }, model, pagedIndex, all);
        }

        /// <summary>
        /// 此员工（经其登录 Id）添加的客户的订单；all 为真时不分页
        /// </summary>
        public PagedList<VtOrdersModel> GetOrdersByEmployeeId(Guid employeeId, int pagedIndex, DistributorsOrdersQModel model, bool all)
        {
            // An unknown employee id makes the subquery null, so no customer and no order match.
            return DistributorsOrdersService.Query("d.CreateBy = (select LoginId from Employee where EmployeeId = @employeeId)", new { employeeId }, model, pagedIndex, all);
        }
    }
}
