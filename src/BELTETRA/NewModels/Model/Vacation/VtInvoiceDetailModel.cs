using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单已开发票
    /// </summary>
    public class VtInvoiceDetailModel
    {
        public int Id { get; set; }
        public string OrdersCode { get; set; }
        public string InvoiceNo { get; set; }
        public decimal InvoiceMoney { get; set; }
        public DateTime InvoiceDate { get; set; }
    }
}
