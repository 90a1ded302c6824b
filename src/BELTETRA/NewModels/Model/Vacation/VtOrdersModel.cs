/*
 * Represents one order with its buyer, product, headcounts, money and states. It also serves as a
 * query and display model: CreateDate1 to CreateDate6 carry date-range filters as strings, the
 * SysDictionary properties carry resolved labels, and the fields marked as not stored are filled
 * by queries. The nested VtOrdersGetModel and VtOrdersDetailModel references are not initialized
 * here, so they stay null until assigned.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单
    /// </summary>
    public class VtOrdersModel
    {
        /// <summary>
        /// OrdersId is the numeric key. OrdersCode is the string that details, travellers,
        /// payments, remarks and files use to link back to this order.
        /// </summary>
        public int OrdersId { get; set; }
        public string OrdersCode { get; set; }
        /// <summary>订单类型：1 会员 2 同业 3 大客户 4 门店</summary>
        public int OrderType { get; set; }
        /// <summary>
        /// Nullable, so an order can be stored without a member.
        /// </summary>
        public int? MemberId { get; set; }
        public string DistributorCode { get; set; }
        public string DistributorsName { get; set; }
        /// <summary>产品编号</summary>
        public string InformationCode { get; set; }
        public string ProduceName { get; set; }
        public string ChannelsCode { get; set; }
        public DateTime LeaveDate { get; set; }
        /// <summary>
        /// Headcounts are kept per category. PeopleCount is their sum as a string; for example, 2
        /// adults, 1 child and 1 senior give "4".
        /// </summary>
        public int AdultNum { get; set; }
        public int ChildNum { get; set; }
        public int OldNum { get; set; }
        public int SingleRoomNum { get; set; }
        public int FightRoom { get; set; }
        /// <summary>
        /// TotalAccounts is a non-nullable order total. TotalPaid below is nullable, so an order
        /// with no payment can show null instead of zero.
        /// </summary>
        public decimal TotalAccounts { get; set; }
        public decimal InsurancePrice { get; set; }
        public int UsePoints { get; set; }
        public decimal UseTravelCardBalance { get; set; }
        public int PayType { get; set; }
        public int IsSum { get; set; }
        public string IsInvoice { get; set; }
        public string InvoiceInfo { get; set; }
        public string DistributionInfo { get; set; }
        public string LinkManName { get; set; }
        public string LinkManMobile { get; set; }
        public string Remark { get; set; }
        /// <summary>订单状态：1 新订单</summary>
        public int OrderState { get; set; }
        public string CreateByName { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>付款状态（PayStateBak）</summary>
        public int PayState { get; set; }
        /// <summary>操作状态（OperateState），新订单 101</summary>
        public int OperateState { get; set; }
        /// <summary>订单来源（OrderSource）：1 线路 2 自由行</summary>
        public int OrderSource { get; set; }
        /// <summary>产品类型（ProductType）</summary>
        public int ProductType { get; set; }
        /// <summary>实付款</summary>
        public decimal? TotalPaid { get; set; }
        /// <summary>最晚付款时间</summary>
        public DateTime FinalPayTime { get; set; }
        /// <summary>团号</summary>
        public string TeamNum { get; set; }
        /// <summary>是否在线支付：1 是 2 否</summary>
        public int IsOnLinePay { get; set; }
    
        /// <summary>订金</summary>
        public decimal FrontMoney { get; set; }
        /// <summary>结算查询带出的资源审核（不存储）</summary>
        public string ResourceCheckCode { get; set; }
        public string ResourcesCode { get; set; }
        public string ResourcesName { get; set; }
        public string SupplierCode { get; set; }
        public string SupplierName { get; set; }
        /// <summary>
        /// Exchange_rate and TotalPayable are plain decimals, so they read as zero when a query
        /// does not set them.
        /// </summary>
        public decimal Exchange_rate { get; set; }
        public decimal TotalPayable { get; set; }
        public int IsGetMoney { get; set; }
        /// <summary>结算方式（表单）：4 代收转付</summary>
        public int SettledType { get; set; }
        /// <summary>查询条件：下单日期起止、出团日期起止、最晚付款时间起止</summary>
        public string CreateDate1 { get; set; }
        public string CreateDate2 { get; set; }
        public string CreateDate3 { get; set; }
        public string CreateDate4 { get; set; }
        public string CreateDate5 { get; set; }
        public string CreateDate6 { get; set; }

        /// <summary>
        /// These labels are separate from the integer PayState and OperateState codes; this class
        /// does not fill them.
        /// </summary>
        public BELTETRA.Core.Tools.SysDictionary PayStateName { get; set; }
        public BELTETRA.Core.Tools.SysDictionary OperateStateName { get; set; }
        /// <summary>正在领用的记录</summary>
        public VtOrdersGetModel OrderGetModel { get; set; }
        /// <summary>
        /// Holds a single detail line, not a list of all the order's lines.
        /// </summary>
        public VtOrdersDetailModel VtOrdersDetailModel { get; set; }
        public BELTETRA.Core.Tools.SysDictionary OrderStateText { get; set; }
        /// <summary>
        /// DistributorName exists alongside DistributorsName; they are separate properties and
        /// neither is copied to the other.
        /// </summary>
        public string DistributorName { get; set; }
        /// <summary>人数（成人+儿童+老人，团队订单列表读出）</summary>
        public string PeopleCount { get; set; }
        /// <summary>单团核算：会员、销售员、来源名称、附加收入与扣减（不存储）</summary>
        public string MemberName { get; set; }
        public string EmployeeName { get; set; }
        public BELTETRA.Core.Tools.SysDictionary OrderSourceName { get; set; }
        /// <summary>
        /// AddInvoiceMoney and MinusMoney are nullable, so they can stay null. MinusOrderDetailName
        /// names the deducted line.
        /// </summary>
        public decimal? AddInvoiceMoney { get; set; }
        public string MinusOrderDetailName { get; set; }
        public decimal? MinusMoney { get; set; }

        /// <summary>供应商扣减（返还）款</summary>
        public decimal? TotalPocket { get; set; }
        /// <summary>签单员（下单人，不存储）</summary>
        public string SellersName { get; set; }
    }
}
