/*
 * Holds the marketing rules for a product's channel or quota. It carries the codes that select
 * them, the rule lists, the channel, the product and the input for date-range rules. Both lists
 * start empty, and ChannelsModel and ProductModel start null.
 */
using System;
using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class HotInformationMarketingQModel
    {
        public HotInformationMarketingQModel()
        {
            Models = new List<HotInformationMarketingModel>();
            QuotaMarketingList = new List<HotInformationMarketingModel>();
        }

        public string QuotaCode { get; set; }
        public string ChannelsCode { get; set; }
        public string InformationCode { get; set; }
        /// <summary>一道库存的规则；批量添加时为提交的新规则</summary>
        public List<HotInformationMarketingModel> Models { get; set; }
        /// <summary>渠道（或一道库存）的全部规则</summary>
        public List<HotInformationMarketingModel> QuotaMarketingList { get; set; }
        public HotChannelsModel ChannelsModel { get; set; }
        public HotInformationModel ProductModel { get; set; }
        /// <summary>按库存日期设置规则：起止日期与规则内容</summary>
        public DateTime? StartDate { get; set; }
        /// <summary>
        /// Both dates are nullable, so an unset range is null rather than DateTime.MinValue.
        /// RuleType, RuleNum and Discount default to 0.
        /// </summary>
        public DateTime? EndDate { get; set; }
        public int RuleType { get; set; }
        public int RuleNum { get; set; }
        public decimal Discount { get; set; }
    }
}
