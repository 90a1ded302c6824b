using System;
using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.Core.Tools
{
    /// <summary>
    /// 日历
    /// </summary>
    public class DateBuild
    {
        /// <summary>
        /// 某月的日历格：从该月1日所在周的周日到月末所在周的周六
        /// </summary>
        public List<NewDate> GetMouth(DateTime date)
        {
            var first = new DateTime(date.Year, date.Month, 1);
            var last = first.AddMonths(1).AddDays(-1);
            var list = new List<NewDate>();
            for (var day = first.AddDays(-(int)first.DayOfWeek); day <= last.AddDays(6 - (int)last.DayOfWeek); day = day.AddDays(1))
                list.Add(new NewDate { Date = day, IsCurrentMonth = day.Month == first.Month });
            return list;
        }
    }
}
