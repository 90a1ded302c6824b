using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 库存：产品渠道某一天的名额与价格
    /// </summary>
    public class HotQuotaModel
    {
        public string QuotaCode { get; set; }
        /// <summary>产品编号</summary>
        public string InformationNum { get; set; }
        public string ChannelsCode { get; set; }
        public DateTime Dates { get; set; }
        public decimal AdultSellPrice { get; set; }
        /// <summary>产品名称（取自 HotInformation，不存储）</summary>
        public string InformationName { get; set; }
    }
}
