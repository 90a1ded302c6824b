namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 库存的营销规则
    /// </summary>
    public class HotInformationMarketingModel
    {
        public int MarketingId { get; set; }
        public string QuotaCode { get; set; }
        public int RuleType { get; set; }
        public int IsValid { get; set; }
    }
}
