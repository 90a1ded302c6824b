/*
 * One quota row giving seats and prices for a product on one channel and one departure date. It is
 * keyed by QuotaCode, which marketing rules and resource links refer to. Several fields are filled
 * only for display. AvailableQuota is not computed by this class; by its rule, 20 base plus 5
 * floating less 12 used gives 13.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 库存：某产品某渠道某出发日期的配额与价格
    /// </summary>
    public class HotQuotaModel
    {
        public int QuotaId { get; set; }
        public string QuotaCode { get; set; }
        /// <summary>产品编号</summary>
        public string InformationNum { get; set; }
        public string ChannelsCode { get; set; }
        /// <summary>出发日期</summary>
        public DateTime Dates { get; set; }
        /// <summary>配额</summary>
        public int BasicQuota { get; set; }
        public decimal AdultSellPrice { get; set; }
        public decimal ChildSellPrice { get; set; }
        /// <summary>市场参考价</summary>
        public decimal StorePrice { get; set; }
        public bool IsLock { get; set; }
        /// <summary>已预订的人数</summary>
        public int UsedQuota { get; set; }
        /// <summary>出发日期文本 yyyy-MM-dd（不存储）</summary>
        public string PlanDate { get; set; }
        /// <summary>产品名称（取自产品，不存储）</summary>
        public string InformationName { get; set; }
        /// <summary>已成团（不存储）</summary>
        public bool IsTeam { get; set; }
        /// <summary>页面中的行号（不存储）</summary>
        public int Index { get; set; }
        /// <summary>浮动配额</summary>
        public int FloatingQuota { get; set; }
        /// <summary>可用配额：配额加浮动配额减已预订（不存储）</summary>
        public int AvailableQuota { get; set; }
    }
}
