using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class ResourceQModel
    {
        public ResourceQModel()
        {
            PagedSetting = new PagedSetting();
            HotResourcesList = new PagedList<HotResourcesModel>();
            QuotaResourcesList = new List<HotResourcesModel>();
        }

        /// <summary>查询条件或所编辑的资源</summary>
        public HotResourcesModel HotResources { get; set; }
        public PagedList<HotResourcesModel> HotResourcesList { get; set; }
        public string ResourcesCode { get; set; }
        public string QuotaCode { get; set; }
        /// <summary>某库存使用的资源</summary>
        public List<HotResourcesModel> QuotaResourcesList { get; set; }
        public string SupplierName { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
