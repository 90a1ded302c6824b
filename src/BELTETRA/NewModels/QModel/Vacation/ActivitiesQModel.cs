/*
 * Bundles the filters and results for campaign screens: the code, name, type, open and state
 * filters; the selected campaign; and result lists of campaigns, flash-sale slots and candidate
 * stock.
 */
using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 营销活动、秒杀名额与可选库存的查询
    /// </summary>
    public class ActivitiesQModel
    {
        /// <summary>
        /// Creates the paging settings and all three lists, so they are never null after
        /// construction. MarketingModel stays null.
        /// </summary>
        public ActivitiesQModel()
        {
            PagedSetting = new PagedSetting();
            MarketingModels = new List<VtMarketingModel>();
            SeckillQuotaPagedList = new PagedList<VtSeckillQuotaModel>();
            QuotaModels = new PagedList<HotQuotaModel>();
        }

        public string MarketCode { get; set; }
        public string InformationName { get; set; }
        /// <summary>产品类型（字典 ProductType）</summary>
        public int? Type { get; set; }
        /// <summary>线路类别（字典 LineClass）</summary>
        public int? ProductType { get; set; }
        public int? IsOpen { get; set; }
        public int? SeckillState { get; set; }
        public VtMarketingModel MarketingModel { get; set; }
        public List<VtMarketingModel> MarketingModels { get; set; }
        public PagedList<VtSeckillQuotaModel> SeckillQuotaPagedList { get; set; }
        public PagedList<HotQuotaModel> QuotaModels { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
