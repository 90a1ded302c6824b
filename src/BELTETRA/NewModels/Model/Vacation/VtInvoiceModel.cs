namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单的开票要求
    /// </summary>
    public class VtInvoiceModel
    {
        public int Id { get; set; }
        public string OrdersCode { get; set; }
        public string InvoiceTitle { get; set; }
        public string InvoiceContent { get; set; }
        public decimal InvoiceMoney { get; set; }
    }
}
