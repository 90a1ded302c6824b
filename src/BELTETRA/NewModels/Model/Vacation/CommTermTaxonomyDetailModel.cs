/*
 * A tag category. CommTermModel.TaxonomyId points to its TaxonomyId, Taxonomy is its code, and
 * ParentId is a long like TaxonomyId.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 标签分类
    /// </summary>
    public class CommTermTaxonomyDetailModel
    {
        public long TaxonomyId { get; set; }
        /// <summary>分类代码</summary>
        public string Taxonomy { get; set; }
        public string TaxonomyName { get; set; }
        public string Description { get; set; }
        public long ParentId { get; set; }
        /// <summary>所属标签对象（CommTermObj.ObjId）</summary>
        public int ParentObj { get; set; }
    }
}
