/*
 * Holds product maintenance and list data: a product code, the active tab, a state filter, the
 * product or list criteria, a paged product list, remarks and a resource code filter. The
 * constructor creates Info, the list, the remarks and the paging setting, so Info is not null
 * after construction unless it is reassigned.
 */
using System.Collections.Generic;

using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class HotInformationQModel
    {
        public HotInformationQModel()
        {
            PagedSetting = new PagedSetting();
            Info = new HotInformationModel();
            InfoList = new PagedList<HotInformationModel>();
            InfoRemarksModels = new List<HotInformationRemarksModels>();
        }

        public string InformationCode { get; set; }
        /// <summary>产品维护页当前标签</summary>
        public int CurrentTabNum { get; set; }
        /// <summary>列表：1 待审查，2 名下产品，3 已处理；0 全部</summary>
        public int CurrentProductState { get; set; }
        /// <summary>产品，或列表的查询条件</summary>
        public HotInformationModel Info { get; set; }
        public PagedList<HotInformationModel> InfoList { get; set; }
        public List<HotInformationRemarksModels> InfoRemarksModels { get; set; }
        /// <summary>查询使用此资源的产品</summary>
        public string ResourcesCode { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
