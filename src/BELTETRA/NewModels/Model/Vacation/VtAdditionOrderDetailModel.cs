namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 增值订单明细：订单修改产生的费用，取消订单类型的为应退金额
    /// </summary>
    public class VtAdditionOrderDetailModel
    {
        public int Id { get; set; }
        public string OrdersCode { get; set; }
        public int ExpenditureType { get; set; }
        public decimal? ReceiveRefundSum { get; set; }
    }
}
