/*
 * Manages tags (CommTerm), their categories (CommTermTaxonomy), tag-to-object links (CommObjTerm),
 * CommTermObj rows, a word list and word-segmentation task rows. Each operation is a single Dapper
 * statement run through DBTools.Open. Every method opens and disposes its own connection, so no
 * state is kept between calls and no two methods share a transaction. A link is keyed by object
 * id, the category's ParentObj and tag id, which is why the link queries carry ParentObj alongside
 * ObjectId. The SQL uses last_insert_id(), concat and on duplicate key update, so it targets a
 * MySQL-style database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 标签、标签分类、标签对象、词库与分词任务
    /// </summary>
    public class CommTermService
    {
        /// <summary>
        /// Shared base query. The inner join adds each tag's Taxonomy code and TaxonomyName, so a
        /// tag whose category row is missing never appears in results built on it. Callers append a
        /// where clause directly.
        /// </summary>
        private const string TermSql = "select t.*, x.Taxonomy, x.TaxonomyName from CommTerm t join CommTermTaxonomy x on x.TaxonomyId = t.TaxonomyId";

        #region 分词任务

        /// <summary>
        /// 分词程序处理完任务后为 true
        /// </summary>
        public bool IsTermTaskFinish(string taskTag)
        {
            // Only finished rows are counted, so an unknown tag and a tag still at IsFinish 0 both
            // give false.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from CommTermTask where TaskTag = @taskTag and IsFinish = 1", new { taskTag }) > 0;
        }

        /// <summary>
        /// 添加分词任务，返回任务标识
        /// </summary>
        public string AddTermTask(int objTagId, string objectId)
        {
            // A fresh GUID string becomes the task tag, which the caller keeps to poll
            // IsTermTaskFinish. The row starts at IsFinish 0, and nothing in this class sets it to
            // 1.
            var taskTag = Guid.NewGuid().ToString();
            using (var db = DBTools.Open())
                db.Execute("insert into CommTermTask (TaskTag, ObjTagId, ObjectId, IsFinish, CreateDate) values (@taskTag, @objTagId, @objectId, 0, @now)", new { taskTag, objTagId, objectId, now = DateTime.Now });
            return taskTag;
        }

        #endregion

        #region 对象的标签

        /// <summary>
        /// 分类下尚未与对象建立关系的有效标签
        /// </summary>
        public CommObjTermQModel GetTermList(CommObjTermQModel objTerm)
        {
            // Keeps only valid tags of the given category code and drops any tag already linked to
            // ObjectId under that category's own ParentObj. The list is written onto the passed
            // model, and the same instance is returned.
            using (var db = DBTools.Open())
                objTerm.TermList = db.Query<CommTermModel>(TermSql + " where x.Taxonomy = @Taxonomy and t.IsValid = 1 and not exists (select 1 from CommObjTerm o where o.TermId = t.TermId and o.ObjectId = @ObjectId and o.ParentObj = x.ParentObj) order by t.TermId", new { objTerm.Taxonomy, objTerm.ObjectId }).ToList();
            return objTerm;
        }

        /// <summary>
        /// 把标签（按名称，不存在时新建）关联到对象；分类不存在时为 false
        /// </summary>
        public bool RelationObject(CommObjTermQModel model)
        {
            using (var db = DBTools.Open())
            {
                // Entries with a null or empty TermName are skipped. Each remaining entry is
                // looked up by its own Taxonomy code, so one call can touch several categories.
                foreach (var term in model.TermList.Where(t => !string.IsNullOrEmpty(t.TermName)))
                {
                    var taxonomy = db.QueryFirstOrDefault<CommTermTaxonomyDetailModel>("select * from CommTermTaxonomy where Taxonomy = @Taxonomy", term);
                    // An unknown category code stops the loop and returns false at that entry.
                    if (taxonomy == null) return false;
                    // TaxonomyId is written back onto the caller's term so the lookup and insert
                    // below can bind it from the same object.
                    term.TaxonomyId = taxonomy.TaxonomyId;
                    // Tags are matched by name within the category, and a match reuses the
                    // existing TermId whatever its IsValid.
                    var termId = db.ExecuteScalar<long?>("select TermId from CommTerm where TaxonomyId = @TaxonomyId and TermName = @TermName", term);
                    if (termId == null)
                        termId = db.ExecuteScalar<long>("insert into CommTerm (TermName, TermSlug, TaxonomyId, IsValid) values (@TermName, @TermSlug, @TaxonomyId, 1); select last_insert_id();", term);
                    // ParentObj comes from the category, not from model.ParentObj. If the link
                    // already exists, the duplicate key turns the insert into an update of
                    // TermSeq. Repeating a call therefore only re-sequences: relinking tag 12 with
                    // TermSeq 3 leaves one row with TermSeq 3.
                    db.Execute("insert into CommObjTerm (ObjectId, ParentObj, TermId, TermSeq) values (@ObjectId, @ParentObj, @termId, @TermSeq) on duplicate key update TermSeq = @TermSeq",
                        new { model.ObjectId, taxonomy.ParentObj, termId, term.TermSeq });
                }
            }
            // True means every entry with a name was linked, including when there were none.
            return true;
        }

        /// <summary>
        /// 解除对象与这些标签的关系
        /// </summary>
        public int DeleteObjTerm(CommObjTermQModel model, List<long> termIds)
        {
            // Dapper expands termIds into one parameter per id. Only links under the given
            // ParentObj are removed; the tags themselves stay.
            using (var db = DBTools.Open())
                return db.Execute("delete from CommObjTerm where ObjectId = @ObjectId and ParentObj = @ParentObj and TermId in @termIds", new { model.ObjectId, model.ParentObj, termIds });
        }

        /// <summary>
        /// 对象已关联的标签及其分类
        /// </summary>
        public IList<CommTermModel> GetObjectTermAll(CommObjTermQModel objTerm)
        {
            // ParentObj 0 lists links under every ParentObj. Rows come grouped by category id,
            // then ordered by TermSeq.
            using (var db = DBTools.Open())
                return db.Query<CommTermModel>("select t.*, x.Taxonomy, x.TaxonomyName, o.TermSeq from CommObjTerm o join CommTerm t on t.TermId = o.TermId join CommTermTaxonomy x on x.TaxonomyId = t.TaxonomyId where o.ObjectId = @ObjectId and (@ParentObj = 0 or o.ParentObj = @ParentObj) order by x.TaxonomyId, o.TermSeq", new { objTerm.ObjectId, objTerm.ParentObj }).ToList();
        }

        #endregion

        #region 标签

        public PagedList<CommTermModel> GetTermListForPage(CommTermQModel info, int pagedIndex, int pagedSize)
        {
            // A null TermName turns the filter off; otherwise it is matched as a substring.
            // Highest tag ids come first.
            return DBTools.QueryPaged<CommTermModel>(TermSql + " where (@TermName is null or t.TermName like concat('%', @TermName, '%'))", new { info.TermName }, "t.TermId desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 某一分类下的标签
        /// </summary>
        public PagedList<CommTermModel> GetTaxonomyTermListForPage(CommTermQModel info, int pagedIndex, int pagedSize)
        {
            // Same as the unrestricted tag page, but limited to one category id.
            return DBTools.QueryPaged<CommTermModel>(TermSql + " where t.TaxonomyId = @TaxonomyId and (@TermName is null or t.TermName like concat('%', @TermName, '%'))", new { info.TaxonomyId, info.TermName }, "t.TermId desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// Returns the affected row count, which is 0 when no tag has that TermId.
        /// </summary>
        public int SetTermValid(CommTermModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("update CommTerm set IsValid = @IsValid where TermId = @TermId", model);
        }

        /// <summary>
        /// Only the name and slug change; the category and validity stay as they were.
        /// </summary>
        public int EditTerm(CommTermModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("update CommTerm set TermName = @TermName, TermSlug = @TermSlug where TermId = @TermId", model);
        }

        #endregion

        #region 标签分类

        /// <summary>
        /// 对象种类的标签分类
        /// </summary>
        public IList<CommTermTaxonomyDetailModel> GetTaxonomyDetail(int parentObj)
        {
            // All categories for one ParentObj value, lowest id first.
            using (var db = DBTools.Open())
                return db.Query<CommTermTaxonomyDetailModel>("select * from CommTermTaxonomy where ParentObj = @parentObj order by TaxonomyId", new { parentObj }).ToList();
        }

        public PagedList<CommTermTaxonomyDetailModel> GetTaxonomyListForPage(CommTaxonomyQModel info, int pagedIndex, int pagedSize)
        {
            // A null TaxonomyName and a ParentObj of 0 each turn their filter off.
            return DBTools.QueryPaged<CommTermTaxonomyDetailModel>("select * from CommTermTaxonomy where (@TaxonomyName is null or TaxonomyName like concat('%', @TaxonomyName, '%')) and (@ParentObj = 0 or ParentObj = @ParentObj)", new { info.TaxonomyName, info.ParentObj }, "TaxonomyId desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 分类代码或名称已被使用时为 true
        /// </summary>
        public bool IsExistTaxonomy(CommTermTaxonomyDetailModel model)
        {
            // Matches either the code or the name, so a clash on just one of them is enough for
            // true.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from CommTermTaxonomy where Taxonomy = @Taxonomy or TaxonomyName = @TaxonomyName", model) > 0;
        }

        public long AddTaxonomy(CommTermTaxonomyDetailModel model)
        {
            // The generated id is stored on model and also returned.
            using (var db = DBTools.Open())
                return model.TaxonomyId = db.ExecuteScalar<long>("insert into CommTermTaxonomy (Taxonomy, TaxonomyName, Description, ParentId, ParentObj) values (@Taxonomy, @TaxonomyName, @Description, @ParentId, @ParentObj); select last_insert_id();", model);
        }

        public int EditTaxonomy(CommTermTaxonomyDetailModel model)
        {
            // The Taxonomy code, ParentId and ParentObj are not changed here.
            using (var db = DBTools.Open())
                return db.Execute("update CommTermTaxonomy set TaxonomyName = @TaxonomyName, Description = @Description where TaxonomyId = @TaxonomyId", model);
        }

        /// <summary>
        /// 删除分类及其标签、标签的对象关系
        /// </summary>
        public void DeleteTaxonomy(CommTermTaxonomyDetailModel model)
        {
            // The deletes run in this order because links are found by joining to CommTerm.
            // Removing the tags first would leave their links with nothing to join to, and those
            // links would not be deleted. The three statements run as one batch on one connection,
            // with no transaction opened here.
            using (var db = DBTools.Open())
                db.Execute("delete o from CommObjTerm o join CommTerm t on t.TermId = o.TermId where t.TaxonomyId = @TaxonomyId; delete from CommTerm where TaxonomyId = @TaxonomyId; delete from CommTermTaxonomy where TaxonomyId = @TaxonomyId;", model);
        }

        /// <summary>
        /// Points every listed category at one parent and returns how many rows changed.
        /// </summary>
        public int SetTaxonomyParent(List<long> taxonomyIds, long parentId)
        {
            using (var db = DBTools.Open())
                return db.Execute("update CommTermTaxonomy set ParentId = @parentId where TaxonomyId in @taxonomyIds", new { taxonomyIds, parentId });
        }

        #endregion

        #region 标签对象

        /// <summary>
        /// 名称包含 ObjName 的标签对象
        /// </summary>
        public IList<CommTermObjModel> GetTermObjList(CommTermObjModel info)
        {
            // The whole model is the parameter object, but only its ObjName is used; null lists
            // every row.
            using (var db = DBTools.Open())
                return db.Query<CommTermObjModel>("select * from CommTermObj where (@ObjName is null or ObjName like concat('%', @ObjName, '%')) order by ObjId", info).ToList();
        }

        public int AddObj(CommTermObjModel model)
        {
            // Stores the new key on model.ObjId and returns it.
            using (var db = DBTools.Open())
                return model.ObjId = db.ExecuteScalar<int>("insert into CommTermObj (ObjName, ObjRemark) values (@ObjName, @ObjRemark); select last_insert_id();", model);
        }

        public int EditObj(CommTermObjModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("update CommTermObj set ObjName = @ObjName, ObjRemark = @ObjRemark where ObjId = @ObjId", model);
        }

        /// <summary>
        /// Removes only the CommTermObj row.
        /// </summary>
        public int DeleteObj(CommTermObjModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("delete from CommTermObj where ObjId = @ObjId", model);
        }

        #endregion

        #region 词库

        public PagedList<CommTermWordModel> GetWordListForPage(CommTermWordQModel info, int pagedIndex, int pagedSize)
        {
            // A null Word or WordCategory turns that filter off. Word matches as a substring,
            // while WordCategory must match exactly.
            return DBTools.QueryPaged<CommTermWordModel>("select * from CommTermWord where (@Word is null or Word like concat('%', @Word, '%')) and (@WordCategory is null or WordCategory = @WordCategory)", new { info.Word, info.WordCategory }, "WordId desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 词库中的分词类型
        /// </summary>
        public IList<CommTermWordModel> GetWordCategoryList()
        {
            // Each returned model carries only WordCategory; its other properties keep their
            // defaults.
            using (var db = DBTools.Open())
                return db.Query<CommTermWordModel>("select distinct WordCategory from CommTermWord order by WordCategory").ToList();
        }

        /// <summary>
        /// Returns 0 when no row has that id.
        /// </summary>
        public int DeleteWord(int wordId)
        {
            using (var db = DBTools.Open())
                return db.Execute("delete from CommTermWord where WordId = @wordId", new { wordId });
        }

        #endregion
    }
}
