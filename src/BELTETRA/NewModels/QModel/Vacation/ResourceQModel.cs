/*
 * Carries the resource and quota pages: the HotResources filter, the chosen resource and quota
 * codes, paged resource lists, the resources of one quota and a PagedSetting. The constructor
 * creates the PagedSetting and the three lists. HotResources and both code arrays stay null until
 * set.
 */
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
            SelQuotaResources = new PagedList<HotResourcesModel>();
            QuotaResourcesList = new List<HotResourcesModel>();
        }

        /// <summary>查询条件</summary>
        public HotResourcesModel HotResources { get; set; }
        public string QuotaCode { get; set; }
        /// <summary>选中的资源编号</summary>
        public string[] SelResources { get; set; }
        /// <summary>选中的库存编号</summary>
        public string[] SelQuotas { get; set; }
        /// <summary>固定资源须有的资源类型（0 任意）</summary>
        public int Type { get; set; }
        /// <summary>有效性条件（空为全部）</summary>
        public int? IsValid { get; set; }
        /// <summary>是否固定资源条件（空为全部）</summary>
        public int? IsFixed { get; set; }
        public PagedList<HotResourcesModel> HotResourcesList { get; set; }
        public PagedList<HotResourcesModel> SelQuotaResources { get; set; }
        /// <summary>
        /// Typed as IList, so any list implementation can be assigned, although the constructor
        /// assigns a List.
        /// </summary>
        public IList<HotResourcesModel> QuotaResourcesList { get; set; }
        public string ResourcesCode { get; set; }
        public string SupplierName { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
