/*
 * Looks up a team's TeamGroupDetail rows by its team number and returns one of them.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.GroupManager
{
    /// <summary>
    /// 团子订单（团的收入行，见 TeamCheckManagerService）
    /// </summary>
    public class TeamGroupDetailService
    {
        /// <summary>
        /// 团的第一笔团子订单，没有时为空
        /// </summary>
        public TeamGroupDetailModel GetTeamGroupDetail(string teamNum)
        {
            // Ordering by Id returns the lowest Id when a team has several rows, so repeated calls
            // give the same row; a team with no rows gives null.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<TeamGroupDetailModel>("select * from TeamGroupDetail where TeamNum = @teamNum order by Id", new { teamNum });
        }
    }
}
