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
    }
}
