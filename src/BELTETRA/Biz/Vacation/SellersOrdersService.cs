/*
 * Lists the employees and organisations a given employee may work with as a seller, using the
 * Employee.OrganId link and one level of Organ.ParentId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Model.System;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 销售人员
    /// </summary>
    public class SellersOrdersService
    {
        /// <summary>
        /// 员工本人及与其同机构的销售人员；不给员工时为全部员工
        /// </summary>
        public List<EmployeeModel> GetSellersByEmployeeId(Guid? employeeId = null)
        {
            // A null id makes the first condition true for every row, so all employees are
            // returned. Otherwise the result is the employee and everyone with the same OrganId;
            // an employee with a null OrganId gets only themself.
            using (var db = DBTools.Open())
                return db.Query<EmployeeModel>(
                    "select e.EmployeeId, e.LoginId, e.Code, e.Name from Employee e where @employeeId is null or e.EmployeeId = @employeeId" +
                    " or e.OrganId in (select m.OrganId from Employee m where m.EmployeeId = @employeeId) order by e.Code",
                    new { employeeId }).ToList();
        }

        /// <summary>
        /// 员工所在机构及其下级机构
        /// </summary>
        public List<OrganModel> GetSellerDepartment(Guid employeeId)
        {
            // Returns the employee's own organisation and its direct children only, not deeper
            // levels. An unknown id gives an empty list.
            using (var db = DBTools.Open())
                return db.Query<OrganModel>("select o.* from Organ o join Employee e on e.EmployeeId = @employeeId where o.OrganId = e.OrganId or o.ParentId = e.OrganId", new { employeeId }).ToList();
        }
    }
}
