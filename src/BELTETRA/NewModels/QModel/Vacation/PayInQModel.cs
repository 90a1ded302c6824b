using System;
using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 缴款：查询条件、缴款单列表、订单收款行与应收款报表
    /// </summary>
    public class PayInQModel
    {
        public PayInQModel()
        {
            PagedSetting = new PagedSetting();
            SingleConfirmingList = new List<VtPayInModel>();
            MoneyConfirmingList = new List<VtPayInModel>();
            MoneyConfirmedList = new List<VtPayInModel>();
            QueryList = new List<VtPayInModel>();
            PayInList = new List<VtPayInModel>();
            VtOrdersPayInList = new List<VtOrdersPayInModel>();
            VtOrdersPayInAuditList = new List<VtOrdersPayInModel>();
            ProceedsRefundModelList = new List<VtProceedsRefundModel>();
            ReceivablesModelList = new PagedList<VtProceedsRefundModel>();
        }

        public PagedSetting PagedSetting { get; set; }
        public string PayInCode { get; set; }
        public string OrdersCode { get; set; }
        /// <summary>渠道（SingleChannel），0 全部</summary>
        public int ChannelType { get; set; }
        /// <summary>缴款单状态：0、2、1，9 全部；另值查询全部列表</summary>
        public int QueryPayInState { get; set; }
        /// <summary>缴款单状态（ContributionsStatus），-1 全部</summary>
        public int? PayInState { get; set; }
        /// <summary>加款审核：0 待审核 2 已审核未到账 1 已到账</summary>
        public int IsReceive { get; set; }
        public decimal Total { get; set; }
        public List<VtPayInModel> SingleConfirmingList { get; set; }
        public List<VtPayInModel> MoneyConfirmingList { get; set; }
        public List<VtPayInModel> MoneyConfirmedList { get; set; }
        public List<VtPayInModel> QueryList { get; set; }
        public List<VtPayInModel> PayInList { get; set; }
        public List<VtOrdersPayInModel> VtOrdersPayInList { get; set; }
        public List<VtOrdersPayInModel> VtOrdersPayInAuditList { get; set; }
        public List<VtProceedsRefundModel> ProceedsRefundModelList { get; set; }
        /// <summary>应收款报表：到账日期起止、收支方式（FinanceInOutMode）</summary>
        public DateTime? GetMoneyStartDate { get; set; }
        public DateTime? GetMoneyEndDate { get; set; }
        public int? ReceivablesType { get; set; }
        public PagedList<VtProceedsRefundModel> ReceivablesModelList { get; set; }
        public decimal SumTotalAddSum { get; set; }
        public decimal SumTotalReceiveRefundSum { get; set; }
    }
}
