/*
 * Links products to a topic. It holds the topic, a product-topic link, name criteria, the products
 * already linked, a paged product list and the paging settings.
 */
using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class HotInformationTopicsQModel
    {
        public HotInformationTopicsQModel()
        {
            PagedSetting = new PagedSetting();
            RelatedList = new List<HotInformationModel>();
            InformationList = new PagedList<HotInformationModel>();
        }

        /// <summary>
        /// Topic, PtModel and Info are not created by the constructor and start null, unlike the
        /// lists.
        /// </summary>
        public HotTopicsModel Topic { get; set; }
        public HotInformationTopicsModel PtModel { get; set; }
        /// <summary>产品查询条件（名称）</summary>
        public HotInformationModel Info { get; set; }
        /// <summary>已关联主题的产品</summary>
        public List<HotInformationModel> RelatedList { get; set; }
        public PagedList<HotInformationModel> InformationList { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
