/*
 * Holds the values used by the team operation page and by its notices and print forms. It carries
 * the team, a page of orders, leaders, travellers, a paged leader pool, visa resource checks, and
 * several display strings and dates. The constructor creates the paging setting and all five
 * collections. Every single model and string starts null, and the int limits start at 0.
 */
using System;
using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation.GroupQModel
{
    /// <summary>
    /// 团队操作页：团、订单、领队、旅客、排团单，通知书与打印的表单值
    /// </summary>
    public class TeamOperationQModel
    {
        public TeamOperationQModel()
        {
            PagedSetting = new PagedSetting();
            OrderListPage = new PagedList<VtOrdersModel>();
            TeamLeaderList = new List<TeamLeaderModel>();
            TravellerList = new List<VtTravellerModel>();
            HotLeaderList = new PagedList<HotLeaderModel>();
            VtResourceCheckVisaList = new List<VtResourceCheckModel>();
        }

        public PagedSetting PagedSetting { get; set; }
        public TeamGroupModel TeamGroupModel { get; set; }
        public PagedList<VtOrdersModel> OrderListPage { get; set; }
        public List<TeamLeaderModel> TeamLeaderList { get; set; }
        public List<VtTravellerModel> TravellerList { get; set; }
        public GuideToursModel GuideToursModel { get; set; }
        public VtOrdersModel OrdersModel { get; set; }
        public HotInformationModel HotInformationModel { get; set; }
        public HotLeaderModel HotLeaderModel { get; set; }
        public PagedList<HotLeaderModel> HotLeaderList { get; set; }
        public TeamLeaderModel TeamLeaderModel { get; set; }
        /// <summary>领队的证件（护照）</summary>
        public TeamLeaderModel TravellerPassport { get; set; }
        public List<VtResourceCheckModel> VtResourceCheckVisaList { get; set; }
        public VtResourceCheckModel VtResourceCheck { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        /// <summary>尾款</summary>
        public string Debt { get; set; }
        /// <summary>结算总额（大写）</summary>
        public string TotalAccounts { get; set; }
        /// <summary>
        /// MakeDate and LeaveDate are strings, so whoever fills them chooses the date format;
        /// nothing here checks it.
        /// </summary>
        public string MakeDate { get; set; }
        public string LeaveDate { get; set; }
        /// <summary>
        /// PayTime is a non-nullable DateTime, so an unset value reads as DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime PayTime { get; set; }
        /// <summary>付款时限（小时）</summary>
        public int PayTimeDays { get; set; }
        /// <summary>最晚出团提前天数</summary>
        public int AdvanceDays { get; set; }
    }
}
