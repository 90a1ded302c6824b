/*
 * Records one receipt or refund on an order, linked by OrdersCode and identified by
 * ProceedsRefundCode, with its money, currency, channel, operator and charger. The lower part
 * carries display-only values such as labels, the seller name, jiakuan and the parent order.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单的收款与退款记录：ProceedsType 1 收款 2 退款
    /// </summary>
    public class VtProceedsRefundModel
    {
        public int Id { get; set; }
        public string OrdersCode { get; set; }
        public int ProceedsType { get; set; }
        /// <summary>
        /// Money is non-nullable, while ReceiveRefundSum and AddSum are nullable. jiakuan is
        /// derived as AddSum minus ReceiveRefundSum; for example, 500 minus 450 gives 50.
        /// </summary>
        public decimal Money { get; set; }
        public string Remark { get; set; }
        public string OperateName { get; set; }
        public DateTime OperateDate { get; set; }
    
        /// <summary>实收（退）金额</summary>
        public decimal? ReceiveRefundSum { get; set; }
        /// <summary>币种（CurrencyTypeEnum）</summary>
        public int CurrencyType { get; set; }

        public string ProceedsRefundCode { get; set; }
        public string OrdersDetailCode { get; set; }
        public int OpType { get; set; }
        /// <summary>
        /// ChargerId is a non-nullable Guid, so an unset charger reads as Guid.Empty rather than
        /// null.
        /// </summary>
        public Guid ChargerId { get; set; }
        public string ChargerName { get; set; }
        /// <summary>收支方式（FinanceInOutMode）</summary>
        public int? Type { get; set; }
        public int ProceedsChannel { get; set; }
        /// <summary>
        /// IsPay and IsReceive are plain int flags; no enum is bound to them in this class.
        /// </summary>
        public int IsPay { get; set; }
        public int IsReceive { get; set; }
        public DateTime ProceedsRefundDate { get; set; }
        public decimal? AddSum { get; set; }
        /// <summary>款项属性（PayType）</summary>
        public int? ProceedsRefundType { get; set; }
        /// <summary>费用类型（ModifyOrderExpenditureType）</summary>
        public int ExpenditureType { get; set; }
    
        /// <summary>交易号</summary>
        public string TradeNo { get; set; }
        /// <summary>收支方式文字（不存储）</summary>
        public BELTETRA.Core.Tools.SysDictionary TypeValue { get; set; }
        /// <summary>签单员（订单下单人，不存储）</summary>
        public string SellersManName { get; set; }
        /// <summary>加款项：AddSum - ReceiveRefundSum（不存储）</summary>
        public decimal? jiakuan { get; set; }
        /// <summary>所属订单（不存储）</summary>
        public VtOrdersModel VtOrdersModel { get; set; }
    }
}
