/*
 * Holds a leader search or edit: the leader as the criteria or the edited record, a paged leader
 * list and the paging settings. HotLeader starts null.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class LeaderQModel
    {
        public LeaderQModel()
        {
            PagedSetting = new PagedSetting();
            HotLeaderList = new PagedList<HotLeaderModel>();
        }

        /// <summary>查询条件或所编辑的领队</summary>
        public HotLeaderModel HotLeader { get; set; }
        public PagedList<HotLeaderModel> HotLeaderList { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
