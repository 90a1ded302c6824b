/*
 * Pairs a big customer's card number with its SourceCode, both strings.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 大客户卡号
    /// </summary>
    public class CrmHeavyBuyerNumModel
    {
        public string SourceCode { get; set; }
        public string CardNum { get; set; }
    }
}
