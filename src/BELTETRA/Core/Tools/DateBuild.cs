/*
 * Calendar helpers: GetMonth builds the grid for a month view, ChannelsType maps an order source
 * to a channel number, and AddDayWithoutHoliday counts forward in weekdays.
 */
using System.Linq;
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
        public List<NewDate> GetMonth(DateTime date)
        {
            var first = new DateTime(date.Year, date.Month, 1);
            var last = first.AddMonths(1).AddDays(-1);
            var list = new List<NewDate>();
            // Starts on the Sunday on or before the 1st and ends on the Saturday on or after the
            // last day, so the count is always a multiple of 7. A month that starts on a Wednesday
            // begins with 3 days of the previous month.
            for (var day = first.AddDays(-(int)first.DayOfWeek); day <= last.AddDays(6 - (int)last.DayOfWeek); day = day.AddDays(1))
                list.Add(new NewDate { Date = day, IsCurrentMonth = day.Month == first.Month });
            return list;
        }
    

        /// <summary>
        /// 订单来源对应的渠道类型（字典 ChannelsType）：同业 3、门店 4 为 B2B，其余 B2C
        /// </summary>
        public static int ChannelsType(int orderSource)
        {
            // Sources 同业 and 门店 give 2; every other source gives 1.
            return new[] { (int)OrderSource.同业, (int)OrderSource.门店 }.Contains(orderSource) ? 2 : 1;
        }

        /// <summary>
        /// 加上若干个工作日（跳过周六、周日）
        /// </summary>
        public static DateTime AddDayWithoutHoliday(DateTime date, int days)
        {
            // Zero or negative days return the date unchanged. Friday plus 1 gives Monday. Only
            // Saturdays and Sundays are skipped.
            while (days > 0)
            {
                date = date.AddDays(1);
                if (date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday) days--;
            }
            return date;
        }
    }
}
