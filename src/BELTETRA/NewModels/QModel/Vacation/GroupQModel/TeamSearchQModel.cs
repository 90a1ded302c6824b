/*
 * Holds a team search: the team used as the criteria, a page of teams, a team's operation history,
 * a separate paged team accounting list and the paging settings.
 */
using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation.GroupQModel
{
    /// <summary>
    /// 团查询：查询条件、团列表与团的操作历史
    /// </summary>
    public class TeamSearchQModel
    {
        public TeamSearchQModel()
        {
            PagedSetting = new PagedSetting();
            TeamGroupList = new PagedList<TeamGroupModel>();
            TeamHistoryList = new List<TeamOperateRecordModel>();
            // TeamCheckList has the same element type as TeamGroupList but is a separate instance.
            TeamCheckList = new PagedList<TeamGroupModel>();
        }

        public PagedSetting PagedSetting { get; set; }
        public TeamGroupModel TeamGroupModel { get; set; }
        public PagedList<TeamGroupModel> TeamGroupList { get; set; }
        public List<TeamOperateRecordModel> TeamHistoryList { get; set; }
        /// <summary>团队核算列表</summary>
        public PagedList<TeamGroupModel> TeamCheckList { get; set; }
    }
}
