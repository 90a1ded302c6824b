/*
 * Ties one object, given by its id, object kind and taxonomy code, to its list of terms. TermList
 * starts empty rather than null.
 */
using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 对象的标签
    /// </summary>
    public class CommObjTermQModel
    {
        public CommObjTermQModel()
        {
            TermList = new List<CommTermModel>();
        }

        /// <summary>
        /// This is a plain string id with no checks on it, and it is null until set.
        /// </summary>
        public string ObjectId { get; set; }
        /// <summary>对象种类（CommTermObj.ObjId）</summary>
        public int ParentObj { get; set; }
        /// <summary>分类代码</summary>
        public string Taxonomy { get; set; }
        public List<CommTermModel> TermList { get; set; }
    }
}
