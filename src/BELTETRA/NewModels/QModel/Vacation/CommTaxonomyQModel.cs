/*
 * Holds a taxonomy search: a name filter, an object kind where 0 means all, one page of taxonomy
 * details, a total count and the paging settings.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 标签分类查询
    /// </summary>
    public class CommTaxonomyQModel
    {
        public CommTaxonomyQModel()
        {
            PagedSetting = new PagedSetting();
            List = new PagedList<CommTermTaxonomyDetailModel>();
        }

        /// <summary>分类名称（包含）</summary>
        public string TaxonomyName { get; set; }
        /// <summary>对象种类，0 全部</summary>
        public int ParentObj { get; set; }
        public PagedList<CommTermTaxonomyDetailModel> List { get; set; }
        /// <summary>
        /// This is kept apart from List and defaults to 0; nothing in this class keeps it in step
        /// with the page contents.
        /// </summary>
        public int Total { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
