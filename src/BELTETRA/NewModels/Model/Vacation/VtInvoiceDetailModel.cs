/*
 * Records one invoice already issued against an order, linked by OrdersCode, with its number,
 * amount, date and line details.
 */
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
        /// <summary>
        /// InvoiceMoney and Amount are non-nullable decimals, so an unset value reads as zero
        /// rather than null.
        /// </summary>
        public decimal InvoiceMoney { get; set; }
        public DateTime InvoiceDate { get; set; }
        /// <summary>开票明细编号</summary>
        public string DetaiCode { get; set; }
        /// <summary>抬头</summary>
        public string DetailTitle { get; set; }
        /// <summary>开票内容</summary>
        public string DetailItem { get; set; }
        public decimal Amount { get; set; }
    }
}
