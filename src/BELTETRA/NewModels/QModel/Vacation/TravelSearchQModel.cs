/*
 * Holds a booking search. HotInformation carries the filter, TravelSort and TravelWhat carry the
 * sort and filter codes as strings, and HotInformationList holds one page of products. The
 * constructor creates the PagedSetting and an empty result page; HotInformation stays null until
 * set.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 预订的产品搜索：条件、排序（TravelSort）、筛选（TravelWhat）与一页结果
    /// </summary>
    public class TravelSearchQModel
    {
        public TravelSearchQModel()
        {
            PagedSetting = new PagedSetting();
            HotInformationList = new PagedList<HotInformationModel>();
        }

        public HotInformationModel HotInformation { get; set; }
        /// <summary>0 最新 1 价格从低到高 2 价格从高到低 3 人气</summary>
        public string TravelSort { get; set; }
        /// <summary>0 全部 1 热门 2 特价</summary>
        public string TravelWhat { get; set; }
        public PagedList<HotInformationModel> HotInformationList { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
