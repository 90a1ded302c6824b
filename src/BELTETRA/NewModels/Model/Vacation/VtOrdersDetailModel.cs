/*
 * Holds one priced line of an order, with unit price, quantity and Amount stored side by side;
 * nothing here computes Amount from the other two. The same class also carries order-level display
 * fields and the text of a new internal remark.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单明细：一种价格（成人、儿童、单房差、保险）的单价与数量
    /// </summary>
    public class VtOrdersDetailModel
    {
        public int DetailId { get; set; }
        public string OrdersCode { get; set; }
        public string PriceName { get; set; }
        public decimal UnitPrice { get; set; }
        public int Quantity { get; set; }
        public decimal Amount { get; set; }
        /// <summary>产品编号（预订写入订单的产品）</summary>
        public string ProductCode { get; set; }
        /// <summary>明细级别：1 产品价格 2 订单需求</summary>
        public int OrderDetailLevel { get; set; }
        /// <summary>是否有效：1 是</summary>
        public int IsAvlid { get; set; }
        /// <summary>热卖订单：所属订单的产品、联系人、出发日期与状态</summary>
        public string ProduceName { get; set; }
        public string LinkManName { get; set; }
        public System.DateTime LeaveDate { get; set; }
        public int OrderState { get; set; }
        public string OrderStateName { get; set; }
        /// <summary>新增内部备注的内容</summary>
        public string OperateContent { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers can add or enumerate remarks without a null check.
        /// </summary>
        public System.Collections.Generic.List<VtInteriorRemarkModel> interRemarkList { get; set; } = new System.Collections.Generic.List<VtInteriorRemarkModel>();
        /// <summary>明细金额（同 Amount）</summary>
        public decimal TotalAccounts { get; set; }
        /// <summary>明细编号（不存储，取 DetailId）</summary>
        public string OrderDetailCode { get; set; }

        /// <summary>
        /// ProductName sits beside ProduceName above; they are two separate properties, and neither
        /// is copied to the other here.
        /// </summary>
        public string ProductName { get; set; }
        public int Headcount { get; set; }

        /// <summary>供应商扣减（返还）款</summary>
        public decimal? TotalPocket { get; set; }
    }
}
