/*
 * Joins a payment request, by ResourceDrawCode, to each order and resource check it settles.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 请款单所结算的资源审核
    /// </summary>
    public class VtResourceBalanceDetailModel
    {
        public string ResourceDrawCode { get; set; }
        public string OrdersCode { get; set; }
        public string ResourceCheckCode { get; set; }
    }
}
