/*
 * Carries the payment-slip pages: filters for slips and their entries, the slip lists by status,
 * the money entries that can join a slip, the slip entries, and the receivables report with its
 * date range and totals. The constructor creates every list and the PagedSetting, so none starts
 * null. PayInState and the report's date and type filters are nullable. The int filters instead
 * use 0, -1 or 9 as sentinel values.
 */
using System;
using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 收款单（缴款单）：查询条件、收款单列表、可选收退款、收款单分项与应收款报表
    /// </summary>
    public class PayInQModel
    {
        public PayInQModel()
        {
            PagedSetting = new PagedSetting();
            PayInList = new List<VtPayInModel>();
            SingleConfirmingList = new List<VtPayInModel>();
            MoneyConfirmingList = new List<VtPayInModel>();
            MoneyConfirmedList = new List<VtPayInModel>();
            QueryList = new List<VtPayInModel>();
            ProceedsRefundModelList = new List<VtProceedsRefundModel>();
            ProceedsList = new List<VtProceedsRefundModel>();
            VtOrdersPayInModelList = new List<VtOrdersPayInModel>();
            VtOrdersPayInList = new List<VtOrdersPayInModel>();
            VtOrdersPayInAuditList = new List<VtOrdersPayInModel>();
            // The report rows are the only PagedList here; every other list is a plain List with
            // no paging data.
            ReceivablesModelList = new PagedList<VtProceedsRefundModel>();
        }

        /// <summary>收款单编号</summary>
        public string PayInCode { get; set; }
        /// <summary>收款单状态（ContributionsStatus），空或 -1 为全部</summary>
        public int? PayInState { get; set; }
        /// <summary>
        /// Plain string filters for the slip search, next to the coded state and channel filters
        /// below.
        /// </summary>
        public string OrdersCode { get; set; }
        public string TeamNum { get; set; }
        /// <summary>客户名称（分页提交时为 "fenye"）</summary>
        public string DistributorName { get; set; }
        /// <summary>收款单分项条件：-1 全部收款单的，否则只取未提交的收款单的</summary>
        public int state { get; set; }
        /// <summary>渠道（SingleChannel），0 全部</summary>
        public int ChannelType { get; set; }
        /// <summary>缴款单状态：0、2、1，9 全部；另值查询全部列表</summary>
        public int QueryPayInState { get; set; }
        /// <summary>加款审核：0 待审核 2 已审核未到账 1 已到账</summary>
        public int IsReceive { get; set; }
        /// <summary>合计金额</summary>
        public decimal Total { get; set; }

        public List<VtPayInModel> PayInList { get; set; }
        public List<VtPayInModel> SingleConfirmingList { get; set; }
        public List<VtPayInModel> MoneyConfirmingList { get; set; }
        public List<VtPayInModel> MoneyConfirmedList { get; set; }
        public List<VtPayInModel> QueryList { get; set; }
        /// <summary>可加入收款单的收退款；加款审核的收款</summary>
        public List<VtProceedsRefundModel> ProceedsRefundModelList { get; set; }
        /// <summary>选中加入的收退款</summary>
        public List<VtProceedsRefundModel> ProceedsList { get; set; }
        /// <summary>正在制作的收款单的分项</summary>
        public List<VtOrdersPayInModel> VtOrdersPayInModelList { get; set; }
        /// <summary>某收款单的分项</summary>
        public List<VtOrdersPayInModel> VtOrdersPayInList { get; set; }
        /// <summary>收款未到账的分项</summary>
        public List<VtOrdersPayInModel> VtOrdersPayInAuditList { get; set; }
        public PagedSetting PagedSetting { get; set; }

        /// <summary>应收款报表：到账日期起止、收支方式（FinanceInOutMode）</summary>
        public DateTime? GetMoneyStartDate { get; set; }
        public DateTime? GetMoneyEndDate { get; set; }
        public int? ReceivablesType { get; set; }
        public PagedList<VtProceedsRefundModel> ReceivablesModelList { get; set; }
        /// <summary>
        /// Report totals stored as plain decimals beside the paged rows; this class does not
        /// compute them from ReceivablesModelList.
        /// </summary>
        public decimal SumTotalAddSum { get; set; }
        public decimal SumTotalReceiveRefundSum { get; set; }
    }
}
