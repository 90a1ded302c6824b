/*
 * Serves as both the invoice search and each row. The filters, order fields and invoice detail
 * fields all sit on one class, and InvoiceList and FakturierungList hold further instances of the
 * same class.
 */
using System.Collections.Generic;
using BELTETRA.Core;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 订单发票：查询条件、订单行与开票明细行
    /// </summary>
    public class InvoiceQModel
    {
        public InvoiceQModel()
        {
            PagedSetting = new PagedSetting();
            // Because InvoiceList is created here, each new row built through this constructor
            // also gets its own empty list and paging setting. FakturierungList is not created and
            // starts null.
            InvoiceList = new List<InvoiceQModel>();
        }

        public PagedSetting PagedSetting { get; set; }
        public int Id { get; set; }
        public string OrderCode { get; set; }
        public string ProduceName { get; set; }
        public decimal TotalAccounts { get; set; }
        public int OrderState { get; set; }
        public int PayState { get; set; }
        /// <summary>是否已开票：1 已开 0 未开，-1 查询全部</summary>
        public int? IsOpenBill { get; set; }
        /// <summary>
        /// IsOpenBill is nullable, so null, -1 and the open and not-open values can all be told
        /// apart.
        /// </summary>
        public string DetaiCode { get; set; }
        public string DetailTitle { get; set; }
        /// <summary>开票内容；查询时 "-1" 为全部</summary>
        public string DetailItem { get; set; }
        public decimal Amount { get; set; }
        public decimal SumMoney { get; set; }
        public List<InvoiceQModel> InvoiceList { get; set; }
    
        /// <summary>财务开票：开票明细行</summary>
        public PagedList<InvoiceQModel> FakturierungList { get; set; }
        /// <summary>财务开票：要保存的开票</summary>
        public BELTETRA.NewModels.Model.Vacation.VtFakturierungModel Fakturierungmodel { get; set; }
        public string InvoiceCode { get; set; }
    }
}
