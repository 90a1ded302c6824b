using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 渠道某日的配额
    /// </summary>
    public class HotQuotaModel
    {
        public string QuotaCode { get; set; }
        public string ChannelsCode { get; set; }
        public DateTime Dates { get; set; }
        public bool IsLock { get; set; }
        /// <summary>市场参考价</summary>
        public decimal StorePrice { get; set; }
        public decimal AdultSellPrice { get; set; }
    }
}
