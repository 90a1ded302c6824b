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

        public string OrderDetailCode { get; set; }
        public string ProductName { get; set; }
        public int Headcount { get; set; }
    }
}
