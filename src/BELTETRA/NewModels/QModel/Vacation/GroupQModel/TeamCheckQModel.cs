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

        /// <summary>团的收入、已收、成本、扣减合计</summary>
        public decimal TeamTotalAccounts { get; set; }
        public decimal TeamTotalPaid { get; set; }
        public decimal TeamTotalPayable { get; set; }
        public decimal TeamTotalPocket { get; set; }
        public TeamGroupModel TeamGroupModel { get; set; }
        public TeamCheckModel TeamCheckModel { get; set; }
        public List<TeamCheckRemarksModel> TeamCheckRemarksList { get; set; }
    }
}
