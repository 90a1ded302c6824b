/*
 * A department identified by its string DepartmentCode, with a display name.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 部门
    /// </summary>
    public class DepartmentModel
    {
        public string DepartmentCode { get; set; }
        public string DepartmentName { get; set; }
    }
}
