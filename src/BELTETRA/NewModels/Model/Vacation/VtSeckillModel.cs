/*
 * Holds the flash-sale rules for one campaign, linked by MarketCode: pay type, who may take part,
 * and the headcount allowed per order.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 秒杀规则：每个营销活动一条
    /// </summary>
    public class VtSeckillModel
    {
        public string Scode { get; set; }
        public string MarketCode { get; set; }
        /// <summary>支付方式（字典 MarketPayType）</summary>
        public int PayType { get; set; }
        /// <summary>参与人（字典 MarketPartaker）</summary>
        public int Partaker { get; set; }
        /// <summary>每单可订人数</summary>
        public int BookPersonNum { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// Not initialized here, so it stays null until assigned.
        /// </summary>
        public VtMarketingModel MarketingModel { get; set; }
    }
}
