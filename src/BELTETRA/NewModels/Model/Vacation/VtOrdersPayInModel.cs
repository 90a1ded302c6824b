/*
 * Links one receipt or refund, identified by ProceedsRefundCode, to a pay-in slip by PayInCode and
 * to its order by OrdersCode. The lower fields are copied in from the order and the payment for
 * display.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 收款单分项：一笔收退款（ProceedsRefundCode）。ReceiveRefundSum 实收（退款为负），jiakuan 加款，AddSum 合计；
    /// State 0 待确认 1 单据已确认 2 已收款 3 单据退回
    /// </summary>
    public class VtOrdersPayInModel
    {
        public long Id { get; set; }
        public string PayInCode { get; set; }
        public string ProceedsRefundCode { get; set; }
        public string OrdersCode { get; set; }
        /// <summary>
        /// The three sums are nullable. jiakuan is AddSum minus ReceiveRefundSum, so AddSum 1200
        /// with ReceiveRefundSum 1000 gives a jiakuan of 200; a refund gives a negative
        /// ReceiveRefundSum.
        /// </summary>
        public decimal? ReceiveRefundSum { get; set; }
        public decimal? jiakuan { get; set; }
        public decimal? AddSum { get; set; }
        public int State { get; set; }
        public string Remark { get; set; }

        /// <summary>以下取自订单与收退款（不存储）</summary>
        public string TeamNum { get; set; }
        public string DistributorName { get; set; }
        public string MemberName { get; set; }
        public string SellersManName { get; set; }
        public string ProductName { get; set; }
        public DateTime LeaveDate { get; set; }
        public int Headcount { get; set; }
        public decimal TotalAccounts { get; set; }
        public int OrderSource { get; set; }
        public string strOrderSourceName { get; set; }
        public int? Type { get; set; }
        /// <summary>收支方式名称（FinanceInOutMode）</summary>
        public string TypeName { get; set; }
        public string TradeNo { get; set; }
        public string ChargerName { get; set; }
        public int IsReceive { get; set; }
        /// <summary>
        /// Not initialized here, so it stays null until assigned.
        /// </summary>
        public VtOrdersDetailModel OrderDetailModel { get; set; }
    }
}
