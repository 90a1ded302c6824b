/*
 * Holds one total quota figure per product, keyed by TolQuotaCode and tied by InformationNum to
 * the product's code.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 产品总库存
    /// </summary>
    public class HotTolQuotaModel
    {
        public int TolQuotaId { get; set; }
        public string TolQuotaCode { get; set; }
        /// <summary>产品编号</summary>
        public string InformationNum { get; set; }
        public int TolQuotaNum { get; set; }
    }
}
