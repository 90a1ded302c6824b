using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 资源
    /// </summary>
    public class ResourceService
    {
        /// <summary>
        /// 某供应商的资源
        /// </summary>
        public PagedList<HotResourcesModel> SearchSupplierRelationResources(string supplierCode, int pagedIndex, int pagedSize, string dictPath)
        {
            return DBTools.QueryPaged<HotResourcesModel>(
                "select * from HotResources where Supplier = @supplierCode",
                new { supplierCode }, "ResourcesCode", pagedIndex, pagedSize);
        }
    }
}
