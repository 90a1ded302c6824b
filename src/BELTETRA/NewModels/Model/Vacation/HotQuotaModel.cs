using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 库存（配额）
    /// </summary>
    public class HotQuotaModel
    {
        public string QuotaCode { get; set; }
        /// <summary>产品编号</summary>
        public string InformationNum { get; set; }
        public string ChannelsCode { get; set; }
        public DateTime Dates { get; set; }
        /// <summary>已成团</summary>
        public bool IsTeam { get; set; }
    }
}
