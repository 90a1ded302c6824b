/*
 * Same name as BELTETRA.Model.System.EmployeeModel, but a separate type without LoginId.
 */
using System;

namespace BELTETRA.NewModels.Model.Comm
{
    /// <summary>
    /// 客户机构下的下单人（员工）
    /// </summary>
    public class EmployeeModel
    {
        public Guid EmployeeId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
