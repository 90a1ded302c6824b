/*
 * A join row tying one quota (QuotaCode) to one resource (HotResourcesModel.ResourcesCode).
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 库存使用的资源
    /// </summary>
    public class HotQuotaResourcesModel
    {
        public string QuotaCode { get; set; }
        public string ResourcesCode { get; set; }
    }
}
