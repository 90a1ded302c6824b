/*
 * Carries an order's invoicing request, linked by OrdersCode, with title, content and amounts.
 * InvoiceDate and CreateBy are nullable, so a request can exist without an issue date or a
 * creator.
 */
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
        /// <summary>发票编号（开票时）</summary>
        public string InvoiceCode { get; set; }
        public System.DateTime? InvoiceDate { get; set; }
        /// <summary>本次开票总金额</summary>
        public decimal SumMoney { get; set; }
        public System.Guid? CreateBy { get; set; }
    }
}
