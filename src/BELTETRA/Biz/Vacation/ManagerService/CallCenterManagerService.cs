using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.ManagerService
{
    /// <summary>
    /// 呼叫中心业务
    /// </summary>
    public class CallCenterManagerService
    {
        /// <summary>
        /// 员工编号对应的坐席设置，没有时为 null
        /// </summary>
        public CCAgentModel GetAgentInfo(string employeeCode)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<CCAgentModel>("select * from CCAgent where EmployeeCode = @employeeCode", new { employeeCode });
        }
    }
}
