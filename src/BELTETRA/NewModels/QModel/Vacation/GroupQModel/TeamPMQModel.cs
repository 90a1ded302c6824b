/*
 * Holds a product manager's view: a product, a paged product list, a team, a paged team list, a
 * page of a team's orders, a product code and the dates for the price calendar. The constructor
 * creates the paging setting and all four collections. HotInformationModel, TeamGroupModel and
 * ProductCode start null.
 */
using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation.GroupQModel
{
    /// <summary>
    /// 产品经理：产品、团、价格日历与团的订单
    /// </summary>
    public class TeamPMQModel
    {
        public TeamPMQModel()
        {
            PagedSetting = new PagedSetting();
            InfoList = new PagedList<HotInformationModel>();
            TeamGroupList = new PagedList<TeamGroupModel>();
            OrderListPage = new PagedList<VtOrdersModel>();
            DateList = new List<NewDateCollection>();
        }

        public PagedSetting PagedSetting { get; set; }
        public HotInformationModel HotInformationModel { get; set; }
        public PagedList<HotInformationModel> InfoList { get; set; }
        public TeamGroupModel TeamGroupModel { get; set; }
        public PagedList<TeamGroupModel> TeamGroupList { get; set; }
        public PagedList<VtOrdersModel> OrderListPage { get; set; }
        public string ProductCode { get; set; }
        public List<NewDateCollection> DateList { get; set; }
    }
}
