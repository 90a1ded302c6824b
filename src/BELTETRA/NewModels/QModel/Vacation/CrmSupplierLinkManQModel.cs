/*
 * Pairs one supplier contact with a paged contact list. Only the list is created up front, so
 * SupplierLinkMan starts null, and this class has no paging setting.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class CrmSupplierLinkManQModel
    {
        public CrmSupplierLinkManQModel()
        {
            SupplierLinkManList = new PagedList<CrmSupplierLinkManModel>();
        }

        public CrmSupplierLinkManModel SupplierLinkMan { get; set; }
        public PagedList<CrmSupplierLinkManModel> SupplierLinkManList { get; set; }
    }
}
