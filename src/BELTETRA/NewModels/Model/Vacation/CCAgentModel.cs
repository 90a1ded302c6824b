/*
 * Links an employee, by code and name, to a call-center agent code under AgentId.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 呼叫中心坐席设置
    /// </summary>
    public class CCAgentModel
    {
        public int AgentId { get; set; }
        public string EmployeeCode { get; set; }
        public string AgentCode { get; set; }
        public string EmployeeName { get; set; }
    }
}
