/*
 * Plain view-model containers for invoice queries: temp pairs one InvoiceQModel with a list of
 * them, and Invoice holds a list of temp, an order model and a paged invoice list.
 */
using System.Collections.Generic;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace Vacation.Controllers.Order
{
    public class temp
    {
        public InvoiceQModel getInvoiceList { get; set; }
        public List<InvoiceQModel> getInvoiceQList { get; set; }
    }
    public class Invoice
    {
        public List<temp> getTempList { get; set; }
        public InvoiceQModel GetOrderModel { get; set; }
        public PagedList<InvoiceQModel> PageInvoiceList { get; set; }
    }
}
