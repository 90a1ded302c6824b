using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 收款单（进账单）：查询条件、收款单列表、可选收退款与收款单分项
    /// </summary>
    public class PayInQModel
    {
        public PayInQModel()
        {
            PagedSetting = new PagedSetting();
            PayInList = new List<VtPayInModel>();
            ProceedsRefundModelList = new List<VtProceedsRefundModel>();
            ProceedsList = new List<VtProceedsRefundModel>();
            VtOrdersPayInModelList = new List<VtOrdersPayInModel>();
            VtOrdersPayInList = new List<VtOrdersPayInModel>();
        }

        /// <summary>收款单编号</summary>
        public string PayInCode { get; set; }
        /// <summary>收款单状态（ContributionsStatus），空为全部</summary>
        public int? PayInState { get; set; }
        public string OrdersCode { get; set; }
        public string TeamNum { get; set; }
        /// <summary>客户名称（分页提交时为 "fenye"）</summary>
        public string DistributorName { get; set; }
        /// <summary>收款单状态条件：-1 全部，0 未提交</summary>
        public int state { get; set; }
        /// <summary>合计金额</summary>
        public decimal Total { get; set; }

        public List<VtPayInModel> PayInList { get; set; }
        /// <summary>可加入收款单的收退款</summary>
        public List<VtProceedsRefundModel> ProceedsRefundModelList { get; set; }
        /// <summary>选中加入的收退款</summary>
        public List<VtProceedsRefundModel> ProceedsList { get; set; }
        /// <summary>正在制作的收款单的分项</summary>
        public List<VtOrdersPayInModel> VtOrdersPayInModelList { get; set; }
        /// <summary>某收款单的分项</summary>
        public List<VtOrdersPayInModel> VtOrdersPayInList { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
