/*
 * An add-on item with its name, a nullable XmlKey and the department it belongs to, by code and by
 * name.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 附加产品
    /// </summary>
    public class SubOrdersDetailModel
    {
        public string SubOrdersName { get; set; }
        public int? XmlKey { get; set; }
        public string Deparmentcode { get; set; }
        public string DepartmentName { get; set; }
    }
}
