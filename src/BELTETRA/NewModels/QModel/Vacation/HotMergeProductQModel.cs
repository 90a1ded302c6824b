/*
 * Holds one merged product, a paged list of them and the paging settings. The single item starts
 * null, while the list and the paging start empty.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class HotMergeProductQModel
    {
        public HotMergeProductQModel()
        {
            PagedSetting = new PagedSetting();
            HotMergeProductList = new PagedList<HotMergeProductModel>();
        }

        public HotMergeProductModel HotMergeProduct { get; set; }
        public PagedList<HotMergeProductModel> HotMergeProductList { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
