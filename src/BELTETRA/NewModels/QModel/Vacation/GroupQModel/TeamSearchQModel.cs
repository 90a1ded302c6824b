using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation.GroupQModel
{
    /// <summary>
    /// 团队查询：条件与分页的团列表
    /// </summary>
    public class TeamSearchQModel
    {
        public TeamSearchQModel()
        {
            PagedSetting = new PagedSetting();
            TeamGroupModel = new TeamGroupModel();
            TeamCheckList = new PagedList<TeamGroupModel>();
        }

        public PagedSetting PagedSetting { get; set; }
        public TeamGroupModel TeamGroupModel { get; set; }
        public PagedList<TeamGroupModel> TeamCheckList { get; set; }
    }
}
