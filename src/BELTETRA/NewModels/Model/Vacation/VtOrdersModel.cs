using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单
    /// </summary>
    public class VtOrdersModel
    {
        public string OrdersCode { get; set; }
        public int? MemberId { get; set; }
        public string DistributorCode { get; set; }
        public string ProduceName { get; set; }
        public decimal TotalPayable { get; set; }
        public int OrderState { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
