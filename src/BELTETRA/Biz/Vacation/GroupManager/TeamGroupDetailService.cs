using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.GroupManager
{
    /// <summary>
    /// 团附加信息
    /// </summary>
    public class TeamGroupDetailService
    {
        public TeamGroupDetailModel GetTeamGroupDetail(string teamNum)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<TeamGroupDetailModel>("select * from TeamGroupDetail where TeamNum = @teamNum", new { teamNum });
        }
    }
}
