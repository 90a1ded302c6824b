/*
 * One kind of taggable object. CommTermTaxonomyDetailModel.ParentObj refers to its ObjId.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 标签对象：可打标签的对象种类（产品、专题等）
    /// </summary>
    public class CommTermObjModel
    {
        public int ObjId { get; set; }
        public string ObjName { get; set; }
        public string ObjRemark { get; set; }
    }
}
