/*
 * One month view that keeps the neighbouring months' year and month apart from its own, since the
 * month before January falls in the prior year. list holds the cells.
 */
using System.Collections.Generic;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 价格日历的一个月（含上月、下月，用于翻月）
    /// </summary>
    public class NewDateCollection
    {
        public int LastYear { get; set; }
        public int Year { get; set; }
        public int NextYear { get; set; }
        public int LastMonth { get; set; }
        public int Month { get; set; }
        public int NextMonth { get; set; }
        public List<NewDate> list { get; set; }
    }
}
