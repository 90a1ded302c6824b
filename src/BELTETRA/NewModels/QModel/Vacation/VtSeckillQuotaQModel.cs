/*
 * Applies one seckill setting (price, count, time window and open flag) to every quota code
 * listed. QuotaCodes starts empty. StartTime and EndTime are not nullable, so when unset they hold
 * DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 批量添加秒杀名额：选中的库存与共同的秒杀设置
    /// </summary>
    public class VtSeckillQuotaQModel
    {
        public VtSeckillQuotaQModel()
        {
            QuotaCodes = new List<string>();
        }

        public string MarketCode { get; set; }
        public List<string> QuotaCodes { get; set; }
        public decimal SeckillPrice { get; set; }
        public int SeckillNum { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public int IsOpen { get; set; }
    }
}
