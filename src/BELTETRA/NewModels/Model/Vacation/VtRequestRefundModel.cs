/*
 * Holds one refund request on an order, with the amount, reason, payout state, request time and
 * refund type.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单的退款申请
    /// </summary>
    public class VtRequestRefundModel
    {
        public int Id { get; set; }
        public string OrdersCode { get; set; }
        public decimal RefundMoney { get; set; }
        public string Reason { get; set; }
        public int PayoutState { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>退票手续费</summary>
        public decimal? ProcedureFee { get; set; }
        /// <summary>退款类型（RefundType）</summary>
        public int RefundType { get; set; }
    }
}
