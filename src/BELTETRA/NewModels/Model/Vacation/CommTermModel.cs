/*
 * Holds one tag, linked to its category by TaxonomyId, with TermSeq ordering it among a single
 * object's tags. IsValid is an int flag, not a bool.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 标签
    /// </summary>
    public class CommTermModel
    {
        public long TermId { get; set; }
        public string TermName { get; set; }
        public string TermSlug { get; set; }
        public long TaxonomyId { get; set; }
        /// <summary>1 有效，0 无效</summary>
        public int IsValid { get; set; }
        /// <summary>分类代码（不存储）</summary>
        public string Taxonomy { get; set; }
        /// <summary>分类名称（不存储）</summary>
        public string TaxonomyName { get; set; }
        /// <summary>在对象的标签中的顺序（存于 CommObjTerm）</summary>
        public int TermSeq { get; set; }
    }
}
