/*
 * Gathers a team's cost check and payment request data. It holds resource cost lines, payment
 * records, orders, leaders, sub-orders, order details, head counts, and money totals for income,
 * cost and margin. Two lists are created in the constructor and the others by property
 * initializers, so every list starts empty. Single models such as TeamGroupModel, TeamCheckModel
 * and ResourcesModel start null. All counts and amounts are plain settable fields with no
 * computation here, so whatever fills them must keep them consistent with the lists.
 */
using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation.GroupQModel
{
    /// <summary>
    /// 成本审核与请款
    /// </summary>
    public class TeamCheckQModel
    {
        /// <summary>
        /// Fills the two lists that have no initializer; the property initializers have already set
        /// the other lists before this body runs.
        /// </summary>
        public TeamCheckQModel()
        {
            ResourceList = new List<VtResourceCheckModel>();
            ResourceBalanceList = new List<VtResourceBalanceModel>();
        }

        public List<VtResourceCheckModel> ResourceList { get; set; }
        public VtResourceCheckModel VtResourceCheckModel { get; set; }
        public List<VtResourceBalanceModel> ResourceBalanceList { get; set; }
        public VtResourceBalanceModel ResourceBalance { get; set; }
    
        /// <summary>
        /// This starts empty through its initializer, like the other lists declared after the
        /// constructor.
        /// </summary>
        public List<VtResourceCheckModel> ResourceListTicket { get; set; } = new List<VtResourceCheckModel>();
        public TeamGroupModel TeamGroupModel { get; set; }
        public List<VtOrdersModel> OrdersList { get; set; } = new List<VtOrdersModel>();
        public HotResourcesModel ResourcesModel { get; set; }
        /// <summary>按出行人数调整的成本</summary>
        public VtResourceCheckModel TravellerCost { get; set; }
        /// <summary>团的非固定成本</summary>
        public List<VtResourceCheckModel> TeamResourceList { get; set; } = new List<VtResourceCheckModel>();

        public TeamCheckModel TeamCheckModel { get; set; }
        public List<TeamCheckRemarksModel> TeamCheckRemarksList { get; set; } = new List<TeamCheckRemarksModel>();
        /// <summary>可审核（毛利为负时须总监）</summary>
        public bool IsCheck { get; set; }
        /// <summary>团的订单（有效的、取消的）；财务看的订单</summary>
        public List<VtOrdersModel> OrdersModelList { get; set; } = new List<VtOrdersModel>();
        public List<VtOrdersModel> OrdersModelListCan { get; set; } = new List<VtOrdersModel>();
        public List<TeamLeaderModel> TeamLeaderList { get; set; } = new List<TeamLeaderModel>();
        /// <summary>团子订单（收入）</summary>
        public List<TeamGroupDetailModel> TeamGroupDetailList { get; set; } = new List<TeamGroupDetailModel>();
        public TeamGroupDetailModel TeamGroupDetailModel { get; set; }
        /// <summary>订单明细；扣减页的明细</summary>
        public IList<VtOrdersDetailModel> VtOrdersDetailList { get; set; } = new List<VtOrdersDetailModel>();
        public IList<VtOrdersDetailModel> VtOrdersDetailTypeList { get; set; } = new List<VtOrdersDetailModel>();
        /// <summary>人数：合计、领队、成人、儿童、老人</summary>
        public int total_num { get; set; }
        /// <summary>
        /// The head counts default to 0, and this class does not check that the parts add up to
        /// total_num.
        /// </summary>
        public int leader_num { get; set; }
        public int user_num { get; set; }
        public int children_num { get; set; }
        public int old_num { get; set; }
        /// <summary>订单：应收、已收、未收</summary>
        public decimal TotalAccounts { get; set; }
        public decimal TotalPaid { get; set; }
        public decimal NoTotalPaid { get; set; }
        /// <summary>财务：订单结算合计、附加收入、含附加收入合计、扣减合计</summary>
        public decimal TotalInvoice { get; set; }
        public decimal TotalInvoiceMoney { get; set; }
        public decimal Total { get; set; }
        public decimal TotalMinsMoney { get; set; }
        /// <summary>团：收入、已收、成本、成本扣减、毛利、毛利率、人均毛利</summary>

        /// <summary>团的收入、已收、成本、扣减合计</summary>
        public decimal TeamTotalAccounts { get; set; }
        public decimal TeamTotalPaid { get; set; }
        public decimal TeamTotalPayable { get; set; }
        public decimal TeamTotalPocket { get; set; }
        /// <summary>
        /// The gross, the total margin rate and the per-person margin are stored values, not
        /// computed here, so this class never divides by a zero income or a zero head count.
        /// </summary>
        public decimal TeamGross { get; set; }
        public decimal TotalRateGross { get; set; }
        public decimal PeopleRateGross { get; set; }
    }
}
