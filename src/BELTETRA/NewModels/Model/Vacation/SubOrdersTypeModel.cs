/*
 * An add-on category held as a dictionary code and its display name.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 附加产品类别（字典 AdditionalProductType）
    /// </summary>
    public class SubOrdersTypeModel
    {
        public int SubOrdersTypeCode { get; set; }
        public string SubOrdersTypeName { get; set; }
    }
}
