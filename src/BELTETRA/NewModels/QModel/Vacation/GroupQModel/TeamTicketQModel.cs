/*
 * Holds what the payment request print page needs: a single payment record, the team's ticket
 * payment list, cost totals, leaders, travellers, the team, its local tour service and a traveller
 * being edited.
 */
using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation.GroupQModel
{
    /// <summary>
    /// 请款单打印
    /// </summary>
    public class TeamTicketQModel
    {
        /// <summary>
        /// This is declared before the constructor, but the constructor does not set it, so it
        /// starts null; only the three lists are created.
        /// </summary>
        public VtResourceBalanceModel ResourceBalance { get; set; }

        public TeamTicketQModel()
        {
            ResourceBalanceList = new List<VtResourceBalanceModel>();
            TeamLeaderList = new List<TeamLeaderModel>();
            TravellerList = new List<VtTravellerModel>();
        }

        /// <summary>团的机票请款</summary>
        public List<VtResourceBalanceModel> ResourceBalanceList { get; set; }
        /// <summary>请款合计（TotalPrice，折人民币）与已付（PayTotalPrice）</summary>
        public VtResourceCheckModel VtResourceCheckModel { get; set; }
        public List<TeamLeaderModel> TeamLeaderList { get; set; }
        public List<VtTravellerModel> TravellerList { get; set; }
        public TeamGroupModel TeamGroupModel { get; set; }
        /// <summary>团的地接信息，没有时为空</summary>
        public TourServiceModel TourServiceModel { get; set; }
        /// <summary>要修改的出行人或领队</summary>
        public VtTravellerModel Traveller { get; set; }
        /// <summary>1 出境（姓、名写拼音）</summary>
        public int IsChina { get; set; }
    }
}
