/*
 * Represents one cost line of an order under settlement review, linked by OrdersCode and TeamNum
 * and identified by ResourceCheckCode. It holds the supplier, headcounts, and the payable, settled
 * and deducted amounts. Request status (IsGetMoney), review status (CheckState) and payment status
 * (BalanceState) are tracked as separate codes. Fields after CreateDate are mostly query or
 * display values, including totals across a filtered list.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单资源结算审核：订单的一项成本（固定成本取自库存的资源，非固定成本另加）
    /// </summary>
    public class VtResourceCheckModel
    {
        public int Id { get; set; }
        public string ResourceCheckCode { get; set; }
        public string OrdersCode { get; set; }
        public string TeamNum { get; set; }
        public string ResourcesCode { get; set; }
        public string ResourcesName { get; set; }
        public int ResourcesType { get; set; }
        public string SupplierCode { get; set; }
        public string SupplierName { get; set; }
        /// <summary>1 固定成本 2 非固定成本</summary>
        public int IsFixed { get; set; }
        /// <summary>
        /// These headcounts apply to this one cost line. SumAdultsNumber and SumChildrenNumber
        /// below hold totals across a query result instead.
        /// </summary>
        public int AdultManNum { get; set; }
        public int OldManNum { get; set; }
        public int ChildNum { get; set; }
        /// <summary>应付</summary>
        public decimal TotalPayable { get; set; }
        /// <summary>结算总额</summary>
        public decimal? TotalPrice { get; set; }
        /// <summary>扣减（返还）</summary>
        public decimal? TotalPocket { get; set; }
        /// <summary>已请款（不存储）</summary>
        public decimal? PayTotalPrice { get; set; }
        /// <summary>请款状态：0 未请款 2 已请款</summary>
        public int IsGetMoney { get; set; }
        /// <summary>0 待核对 1 已核对 2 订单取消</summary>
        public int CheckState { get; set; }
        public DateTime CreateDate { get; set; }
    
        /// <summary>资源币种（不存储，取资源的 CurrencyType）</summary>
        public int? Currency { get; set; }
        /// <summary>改前的资源编号（不存储）</summary>
        public string ResourcesCodeOld { get; set; }
        /// <summary>
        /// ExchangeRate is non-nullable, so a missing rate reads as zero, while Currency is
        /// nullable.
        /// </summary>
        public decimal ExchangeRate { get; set; }
        /// <summary>资源类型、币种名称（不存储）</summary>
        public BELTETRA.Core.Tools.SysDictionary ResourcesTypeValue { get; set; }
        public BELTETRA.Core.Tools.SysDictionary CurrencyValue { get; set; }

        /// <summary>付款状态：0 未付 1 部分付款 2 全部支付</summary>
        public int BalanceState { get; set; }
        public int? ProductType { get; set; }
        /// <summary>
        /// Ties the cost line to one order detail line when it is set.
        /// </summary>
        public string OrdersDetailCode { get; set; }
        public BELTETRA.Core.Tools.SysDictionary IsGetMoneyValue { get; set; }
        /// <summary>查询条件下的合计（不存储）</summary>
        public decimal? SumAccount { get; set; }
        public int SumAdultsNumber { get; set; }
        public int SumChildrenNumber { get; set; }
    }
}
