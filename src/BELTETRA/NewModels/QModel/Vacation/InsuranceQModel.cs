/*
 * Holds an insurance search over teams and the travellers' insurance rows for one team.
 */
using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 保险：团查询与团游客保险
    /// </summary>
    public class InsuranceQModel
    {
        public InsuranceQModel()
        {
            PagedSetting = new PagedSetting();
            TeamGroupList = new PagedList<TeamGroupModel>();
            TravellerInsuranceList = new List<VtTravellerInsuranceModel>();
            // TramState starts at 1, so a new query selects formed teams that have not yet
            // departed, instead of the int default 0.
            TramState = 1;
        }

        public PagedSetting PagedSetting { get; set; }
        public string TramNum { get; set; }
        /// <summary>1 已成团（未出发） 2 已出团</summary>
        public int TramState { get; set; }
        public PagedList<TeamGroupModel> TeamGroupList { get; set; }
        public List<VtTravellerInsuranceModel> TravellerInsuranceList { get; set; }
        /// <summary>1 可编辑</summary>
        public int payoutState { get; set; }
        /// <summary>
        /// payoutState and SubjoinProductCode have no defaults, so they read 0 and null until set.
        /// </summary>
        public string SubjoinProductCode { get; set; }
    }
}
