/*
 * Answers stock questions at booking time from HotQuota rows joined to their channel. The channel
 * is matched by its type, not by its code.
 */
using System;
using BELTETRA.Core;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 预订时的库存余位
    /// </summary>
    public class HotQuotaService
    {
        /// <summary>
        /// 产品该渠道当天是否还有余位：有为 1，售完或没有库存为 0（需提醒产品人员）
        /// </summary>
        public int IsPrompt(string productCode, int channelsType, DateTime date)
        {
            // The time of day is dropped from the date. Any single row with BasicQuota above
            // UsedQuota makes the result 1.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from HotQuota q join HotChannels c on c.ChannelsCode = q.ChannelsCode where q.InformationNum = @productCode and c.ChannelsType = @channelsType and q.Dates = @date and q.BasicQuota > q.UsedQuota",
                    new { productCode, channelsType, date = date.Date }) > 0 ? 1 : 0;
        }

        /// <summary>
        /// 某月可预订的位数：未锁定、出发日期不早于今天加提前预订天数的库存余位之和
        /// </summary>
        public int GetQuotaCountByMonths(int monthId, string productId, int channelsType, int yearId, int advanceDays)
        {
            // Each matching row adds BasicQuota - UsedQuota. For example, rows 10/4 and 5/5 give
            // 6, and no rows give 0 through coalesce. With advanceDays 3, today and the next two
            // days are left out.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select coalesce(sum(q.BasicQuota - q.UsedQuota), 0) from HotQuota q join HotChannels c on c.ChannelsCode = q.ChannelsCode where q.InformationNum = @productId and c.ChannelsType = @channelsType and q.IsLock = 0 and year(q.Dates) = @yearId and month(q.Dates) = @monthId and q.Dates >= date_add(curdate(), interval @advanceDays day)",
                    new { monthId, productId, channelsType, yearId, advanceDays });
        }
    }
}
