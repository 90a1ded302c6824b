/*
 * One calendar cell. Price and remaining seats are nullable, so a day with no quota carries null
 * rather than zero.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 价格日历的一格：日期及当天的价格与余位（没有库存时为空）
    /// </summary>
    public class NewDate
    {
        public DateTime Date { get; set; }
        /// <summary>是否本月的日期（日历首尾补齐的日期为否）</summary>
        public bool IsCurrentMonth { get; set; }
        public decimal? AdultSellPrice { get; set; }
        public decimal? ChildSellPrice { get; set; }
        public int? Remain { get; set; }
    }
}
