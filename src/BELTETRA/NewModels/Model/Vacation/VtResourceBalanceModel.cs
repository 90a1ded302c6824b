/*
 * Represents a supplier payment or collection request, and also acts as its query and print model.
 * Stored fields describe the request, its amount and its state. The fields marked as not stored
 * hold labels, form values, names and the paged ResourceBalanceList result. The four SysDictionary
 * labels after Id pair with DrawState, BalanceType, FinancingType and FundType.
 * ResourceBalanceList is not initialized here, so it stays null until assigned.
 */
using System;
using BELTETRA.Core.Tools;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 供应商请款（收款）单：财务据此付款
    /// </summary>
    public class VtResourceBalanceModel
    {
        /// <summary>
        /// Links the request to its VtResourceBalanceDetailModel rows, which list the resource
        /// checks it settles.
        /// </summary>
        public string ResourceDrawCode { get; set; }
        /// <summary>融资类型：1 付款 2 收款</summary>
        public int FinancingType { get; set; }
        /// <summary>资金类型：1 资源中转请款</summary>
        public int FundType { get; set; }
        public string OrdersCode { get; set; }
        public string OrdersDetailCode { get; set; }
        public int OrderSource { get; set; }
        public string TeamNum { get; set; }
        public string SupplierCode { get; set; }
        public string SupplierName { get; set; }
        /// <summary>结算方式：字典 SuppliersSettlementType</summary>
        public int BalanceType { get; set; }
        public DateTime BalanceDate { get; set; }
        /// <summary>
        /// Nullable, so a request can exist without an amount. DrawMoneyBig is a separate string
        /// and is not derived from this value here.
        /// </summary>
        public decimal? DrawMoney { get; set; }
        /// <summary>0 待付 1 已付</summary>
        public int DrawState { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime DrawDate { get; set; }
        public string ResourceCode { get; set; }
        public string ResourceCheckCode { get; set; }
        public decimal ExchangeRate { get; set; }
        /// <summary>
        /// isTicket is an int while isFix is a string, so they need different comparisons.
        /// </summary>
        public int isTicket { get; set; }
        public string isFix { get; set; }
        /// <summary>已有请款（不存储）</summary>
        public string isMoney { get; set; }
        /// <summary>币种名称（不存储）</summary>
        public SysDictionary CurrencyValue { get; set; }
        /// <summary>资源名称（不存储）</summary>
        public string ResourceName { get; set; }
    
        /// <summary>资源类型（查询条件，不存储）</summary>
        public int ResourceType { get; set; }
        /// <summary>请款人姓名（不存储）</summary>
        public string CreateByName { get; set; }
        /// <summary>付款状态、结算方式、融资类型、资金类型名称（不存储）</summary>

        /// <summary>付款方式：供应商合同的结算方式（字典 SettledType，不存储）</summary>
        public int PayType { get; set; }
        /// <summary>
        /// Id is the numeric key, while ResourceDrawCode is the string code that other rows use for
        /// links.
        /// </summary>
        public int Id { get; set; }
        /// <summary>付款人</summary>
        public Guid? ChargerId { get; set; }
        /// <summary>查询结果（不存储）</summary>
        public BELTETRA.Core.PagedList<VtResourceBalanceModel> ResourceBalanceList { get; set; }
        public SysDictionary DrawstateValue { get; set; }
        public SysDictionary BalancetypeValue { get; set; }
        public SysDictionary FinancingtypeValue { get; set; }
        public SysDictionary FundtypeValue { get; set; }
        /// <summary>成本的结算总额与扣减（表单带回，不存储）</summary>
        public decimal? TotalPrice { get; set; }
        /// <summary>
        /// TotalPrice and TotalPocket have the same names and nullable types as on
        /// VtResourceCheckModel.
        /// </summary>
        public decimal? TotalPocket { get; set; }
        public string ProductName { get; set; }
        /// <summary>领款人</summary>
        public string EmployeeName { get; set; }
        /// <summary>金额大写</summary>
        public string DrawMoneyBig { get; set; }
        public SysDictionary SettleValue { get; set; }
        /// <summary>
        /// AccountNum and BankAccount are plain strings with no format rule in this class.
        /// </summary>
        public string AccountNum { get; set; }
        public string BankAccount { get; set; }
    }
}
