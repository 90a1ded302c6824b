/*
 * Holds recommendation modules and product picks: one module, the module list, the product-module
 * list, product criteria by name and departure city, and a paged product list. All lists and the
 * paging setting are created up front. HotRecommendModuleModel and Info start null.
 */
using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class HotRecommendQModel
    {
        public HotRecommendQModel()
        {
            PagedSetting = new PagedSetting();
            HotRecommendList = new List<HotRecommendModuleModel>();
            HotProductRecommendList = new List<HotProductRecommendModuleModel>();
            InfoList = new PagedList<HotInformationModel>();
        }

        public HotRecommendModuleModel HotRecommendModuleModel { get; set; }
        public List<HotRecommendModuleModel> HotRecommendList { get; set; }
        public List<HotProductRecommendModuleModel> HotProductRecommendList { get; set; }
        /// <summary>产品查询条件（名称、出发城市）</summary>
        public HotInformationModel Info { get; set; }
        public PagedList<HotInformationModel> InfoList { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
