namespace BELTETRA.NewModels.Model.CrmMember
{
    /// <summary>
    /// 会员查询页的员工条件
    /// </summary>
    public class EmployeeModel
    {
    }
}
