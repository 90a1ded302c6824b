/*
 * Holds a term search: a name filter, a taxonomy id where 0 means all, one page of terms, a total
 * count and the paging settings.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 标签查询
    /// </summary>
    public class CommTermQModel
    {
        public CommTermQModel()
        {
            PagedSetting = new PagedSetting();
            List = new PagedList<CommTermModel>();
        }

        /// <summary>标签名称（包含）</summary>
        public string TermName { get; set; }
        /// <summary>分类（GetTaxonomyTermForPage 用），0 全部</summary>
        public long TaxonomyId { get; set; }
        /// <summary>
        /// The constructor creates this empty. Total is a separate field that starts at 0 and is
        /// not derived from this list.
        /// </summary>
        public PagedList<CommTermModel> List { get; set; }
        public int Total { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
