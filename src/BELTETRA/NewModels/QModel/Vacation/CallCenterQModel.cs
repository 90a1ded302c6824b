/*
 * Gathers what one call-center screen binds to: agent lists, a query, the caller's member, account
 * and distributor, and paged call summaries, orders, passengers, point events, travel-card history
 * and leaving reports. Most sections pair a single model with a paged list. Three sections also
 * carry their own page id string next to their list.
 */
using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Model.Member;
using BELTETRA.NewModels.Model.MemTravelCard;
using BELTETRA.NewModels.Model.Member;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class CallCenterQModel
    {
        /// <summary>
        /// Creates every list, the query and an empty leaving report model, so views can read them
        /// without null checks. Single models such as CallCenterModel, MemberModel and
        /// VtOrdersModel stay null.
        /// </summary>
        public CallCenterQModel()
        {
            AgentLsit = new List<CallCenterModel>();
            PagedSetting = new PagedSetting();
            Query = new CallCenterQuery();
            CrmPhoneSummanyList = new PagedList<CrmPhoneSummanyModel>();
            VtOrdersList = new PagedList<VtOrdersModel>();
            MemPassengerList = new PagedList<Mem_PassengerModel>();
            MemPointEventList = new PagedList<HisMemberPointsEventModel>();
            MemTravelCardExpendHistoryList = new PagedList<MemTravelCardExpendHistoryModel>();
            LeavingReportModel = new CcLeavingReportModel();
            LeavingReportList = new PagedList<CcLeavingReportModel>();
            LeavingReportIList = new List<CcLeavingReportModel>();
            AgentList = new PagedList<CCAgentModel>();
        }

        public CallCenterModel CallCenterModel { get; set; }
        /// <summary>
        /// AgentLsit is a plain list of CallCenterModel, separate from the paged AgentList of
        /// CCAgentModel further down.
        /// </summary>
        public List<CallCenterModel> AgentLsit { get; set; }
        public PagedSetting PagedSetting { get; set; }
        public CallCenterQuery Query { get; set; }

        public MemberModel MemberModel { get; set; }
        public LabelValueBean HelperModel { get; set; }
        public AccountModel MemAccountModel { get; set; }
        public CrmDistributorsModel DistributorsModel { get; set; }

        public CrmPhoneSummanyModel CrmPhoneSummany { get; set; }
        public PagedList<CrmPhoneSummanyModel> CrmPhoneSummanyList { get; set; }
        public string PhoneSummanyPageid { get; set; }

        public VtOrdersModel VtOrdersModel { get; set; }
        public PagedList<VtOrdersModel> VtOrdersList { get; set; }

        public Mem_PassengerModel MemPassengerModel { get; set; }
        public PagedList<Mem_PassengerModel> MemPassengerList { get; set; }

        public HisMemberPointsEventModel HisMemberPointsEventModel { get; set; }
        public PagedList<HisMemberPointsEventModel> MemPointEventList { get; set; }
        public string PointPageId { get; set; }

        public MemTravelCardExpendHistoryModel MemTravelCardExpendHistoryModel { get; set; }
        public PagedList<MemTravelCardExpendHistoryModel> MemTravelCardExpendHistoryList { get; set; }
        public string PageId { get; set; }

        public CcLeavingReportModel LeavingReportModel { get; set; }
        public PagedList<CcLeavingReportModel> LeavingReportList { get; set; }
        /// <summary>
        /// A plain List kept beside the paged LeavingReportList; both start empty.
        /// </summary>
        public List<CcLeavingReportModel> LeavingReportIList { get; set; }

        public CCAgentModel CcAgentModel { get; set; }
        /// <summary>
        /// Uses the EmployeeModel from BELTETRA.Model.System, named in full here.
        /// </summary>
        public BELTETRA.Model.System.EmployeeModel Employee { get; set; }
        /// <summary>员工及其坐席设置</summary>
        public PagedList<CCAgentModel> AgentList { get; set; }
    }
}
