using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.GroupManager.MangerService
{
    /// <summary>
    /// 团队操作
    /// </summary>
    public class TeamOPManagerService
    {
        /// <summary>
        /// 产品某渠道类型的最晚付款期限；未设置时 PayTimeLimit 为空
        /// </summary>
        public FinalPayTimeModel GetFinalPayTime(string productCode, string leaveDate, int channelsType)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<FinalPayTimeModel>("select * from HotFinalPayTime where InformationCode = @productCode and ChannelsType = @channelsType", new { productCode, channelsType })
                    ?? new FinalPayTimeModel { InformationCode = productCode, ChannelsType = channelsType };
        }
    }
}
