using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 缴款单中的订单收款：State 0 待确认 1 单据已确认 3 单据退回 2 已收款
    /// </summary>
    public class VtOrdersPayInModel
    {
        public int Id { get; set; }
        public string OrdersPayInCode { get; set; }
        public string PayInCode { get; set; }
        public string OrdersCode { get; set; }
        public string ProceedsRefundCode { get; set; }
        /// <summary>应收款</summary>
        public decimal? ReceiveRefundSum { get; set; }
        /// <summary>收入总金额（应收款加加款项）</summary>
        public decimal? AddSum { get; set; }
        public int State { get; set; }
        public string Remark { get; set; }
        /// <summary>以下取自订单与收款（不存储）</summary>
        public decimal? jiakuan { get; set; }
        public string TeamNum { get; set; }
        public string DistributorName { get; set; }
        public string MemberName { get; set; }
        public int? Type { get; set; }
        public string TypeName { get; set; }
        public string TradeNo { get; set; }
        public DateTime LeaveDate { get; set; }
        public string ProductName { get; set; }
        public int Headcount { get; set; }
        public decimal TotalAccounts { get; set; }
        public string ChargerName { get; set; }
        public int IsReceive { get; set; }
    }
}
