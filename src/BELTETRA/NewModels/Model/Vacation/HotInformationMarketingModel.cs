/*
 * A discount rule attached to one quota row through QuotaCode. RuleType decides whether RuleNum is
 * read as days booked ahead or as a number of companions. An unset IsValid is 0, so a new rule
 * reads as invalid until it is set to 1.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 营销规则：库存（HotQuota）上的优惠
    /// </summary>
    public class HotInformationMarketingModel
    {
        public int Id { get; set; }
        /// <summary>
        /// Matches HotQuotaModel.QuotaCode. Dates below is filled from that quota's Dates value.
        /// </summary>
        public string QuotaCode { get; set; }
        /// <summary>规则类型（字典 MarketingRuleType）</summary>
        public int RuleType { get; set; }
        /// <summary>提前天数或同行人数</summary>
        public int RuleNum { get; set; }
        /// <summary>每人优惠金额</summary>
        public decimal Discount { get; set; }
        /// <summary>1 有效，0 无效</summary>
        public int IsValid { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>库存日期（取自 HotQuota，不存储）</summary>
        public DateTime Dates { get; set; }
        /// <summary>列表中的行号（不存储）</summary>
        public int Index { get; set; }
    }
}
