using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation.GroupQModel
{
    /// <summary>
    /// 成本审核与请款
    /// </summary>
    public class TeamCheckQModel
    {
        public TeamCheckQModel()
        {
            ResourceList = new List<VtResourceCheckModel>();
            ResourceBalanceList = new List<VtResourceBalanceModel>();
        }

        public List<VtResourceCheckModel> ResourceList { get; set; }
        public VtResourceCheckModel VtResourceCheckModel { get; set; }
        public List<VtResourceBalanceModel> ResourceBalanceList { get; set; }
        public VtResourceBalanceModel ResourceBalance { get; set; }
    
        public List<VtResourceCheckModel> ResourceListTicket { get; set; } = new List<VtResourceCheckModel>();
        public TeamGroupModel TeamGroupModel { get; set; }
        public List<VtOrdersModel> OrdersList { get; set; } = new List<VtOrdersModel>();
        public HotResourcesModel ResourcesModel { get; set; }
        /// <summary>按出行人数调整的成本</summary>
        public VtResourceCheckModel TravellerCost { get; set; }
        /// <summary>团的非固定成本</summary>
        public List<VtResourceCheckModel> TeamResourceList { get; set; } = new List<VtResourceCheckModel>();
    }
}
