/*
 * Describes one flash-sale slot in a campaign, identified by QuotaCode, with its price, count,
 * time window and open flag. Product and stock values are read in for display.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 秒杀名额：营销活动中的一道库存
    /// </summary>
    public class VtSeckillQuotaModel
    {
        public long Id { get; set; }
        public string MarketCode { get; set; }
        public string QuotaCode { get; set; }
        public decimal SeckillPrice { get; set; }
        public int SeckillNum { get; set; }
        /// <summary>
        /// StartTime and EndTime bound the sale. SeckillState is said to be worked out from time,
        /// but nothing in this class computes it.
        /// </summary>
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        /// <summary>是否开启（字典 IsOpen）</summary>
        public int IsOpen { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>以下取自产品与库存（不存储）</summary>
        public string InformationNum { get; set; }
        public string InformationName { get; set; }
        public DateTime Dates { get; set; }
        public decimal AdultSellPrice { get; set; }
        /// <summary>产品类型（字典 ProductType）</summary>
        public int Type { get; set; }
        /// <summary>秒杀状态（字典 SeckillState），按时间算出</summary>
        public int SeckillState { get; set; }
        /// <summary>
        /// These three strings are display texts for Type, IsOpen and SeckillState, kept apart from
        /// the int codes.
        /// </summary>
        public string TypeValue { get; set; }
        public string IsOpenValue { get; set; }
        public string SeckillStateValue { get; set; }
    }
}
