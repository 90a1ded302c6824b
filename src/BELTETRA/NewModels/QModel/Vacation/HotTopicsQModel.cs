/*
 * Holds one topic, a paged topic list and the paging settings. The topic starts null, and the
 * other two start empty.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class HotTopicsQModel
    {
        public HotTopicsQModel()
        {
            PagedSetting = new PagedSetting();
            HotTopicList = new PagedList<HotTopicsModel>();
        }

        public HotTopicsModel HotTopic { get; set; }
        public PagedList<HotTopicsModel> HotTopicList { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
