/*
 * Extends EmployeeModel, so one object carries both the submitted credentials and the employee
 * identity.
 */
namespace BELTETRA.Model.System
{
    /// <summary>
    /// 登录信息：Logincode、Password 由登录页提交，其余由登录校验填写
    /// </summary>
    public class LoginModel : EmployeeModel
    {
        public string Logincode { get; set; }
        public string Password { get; set; }
        public string LastlyIP { get; set; }
    }
}
