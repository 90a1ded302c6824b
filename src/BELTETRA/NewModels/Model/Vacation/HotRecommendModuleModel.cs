/*
 * A recommend module keyed by RecommendModuleCode, which HotProductRecommendModuleModel rows use
 * to place products inside it.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 推荐板块
    /// </summary>
    public class HotRecommendModuleModel
    {
        public int RecommendModuleId { get; set; }
        public string RecommendModuleCode { get; set; }
        public string RecommendModuleName { get; set; }
        public string Remarks { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
