using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单
    /// </summary>
    public class VtOrdersModel
    {
        public int OrdersId { get; set; }
        public string OrdersCode { get; set; }
        /// <summary>订单类型：1 会员 2 同业 3 大客户 4 门店</summary>
        public int OrderType { get; set; }
        public int? MemberId { get; set; }
        public string DistributorCode { get; set; }
        public string DistributorsName { get; set; }
        /// <summary>产品编号</summary>
        public string InformationCode { get; set; }
        public string ProduceName { get; set; }
        public string ChannelsCode { get; set; }
        public DateTime LeaveDate { get; set; }
        public int AdultNum { get; set; }
        public int ChildNum { get; set; }
        public int OldNum { get; set; }
        public int SingleRoomNum { get; set; }
        public int FightRoom { get; set; }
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
    }
}
