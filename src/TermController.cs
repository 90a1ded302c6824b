/*
 * Serves the tag (term) management screens. It offers Ajax endpoints that add segmentation tasks,
 * attach and detach tags on objects, page through tags, taxonomies and the word library, and edit
 * those records, plus actions that only return the screen views. Every endpoint hands its work to
 * CommTermService. Mutating endpoints reply with plain text, where "0000" means success and a
 * Chinese message means a refusal; queries reply with JSON. Comma-separated id or name lists are
 * split here before the service sees them.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Biz.Vacation;

namespace Vacation.Controllers
{
    public class TermController : BaseController
    {
        /// <summary>
        /// 分类服务
        /// </summary>
        private CommTermService _service;

        public TermController()
        {
            _service = new CommTermService();
        }


        /// <summary>
        /// 判断分词任务是否完成
        /// </summary>
        /// <param name="TaskTag"></param>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult IsTermTaskFinish(string TaskTag)
        {
            // Replies "1" when the task is finished and "0" otherwise, so the client reads the
            // reply as a flag.
            string result = "0";

            if (_service.IsTermTaskFinish(TaskTag))
            {
                result = "1";
            }
            else
            {
                result = "0";
            }

            return Content(result);
        }

        /// <summary>
        /// 添加一个分词任务
        /// </summary>
        /// <param name="ObjectId"></param>
        /// <param name="ObjTagId"></param>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult AddTermTask(string ObjectId, int ObjTagId)
        {
            // The service returns the new task's id as a string, which is sent back unchanged. The
            // service takes the tag id before the object id, the reverse of this action's
            // parameter order.
            string tempId = _service.AddTermTask(ObjTagId, ObjectId);
            return Content(tempId);
        }


        /// <summary>
        /// 获取创建时还未建立关系的标签集合
        /// </summary>
        /// <param name="objTerm"></param>
        /// <returns></returns>
        public ActionResult GetTermList(CommObjTermQModel objTerm)
        {
            // Only the TermList part of the service result is serialized. Json is called here and
            // in the other queries without JsonRequestBehavior.AllowGet, so MVC rejects GET
            // requests and these endpoints must be posted to.
            return Json(_service.GetTermList(objTerm).TermList);
        }


        /// <summary>
        /// 建立关系 对象编号，分类代码，标签字符串，标签以逗号分隔
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="taxonomy"></param>
        /// <param name="termList"></param>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult RelateTerm(string objectId, string taxonomy, string termList)
        {
            string returnMessage = "0000";
            CommObjTermQModel model = new CommObjTermQModel();
            model.ObjectId = objectId;
            List<CommTermModel> list = new List<CommTermModel>();
            // Sequence numbers start at 1 and follow the order of the names in termList.
            int count = 1;

            // For example, termList "hotel,beach" gives two terms under the given taxonomy: hotel
            // with TermSeq 1 and beach with TermSeq 2, each with its URL-encoded name as slug.
            // Names are neither trimmed nor de-duplicated, so "a, a" yields "a" and " a" as
            // separate entries.
            string[] termArray = termList.Split(',');

            foreach (string item in termArray)
            {
                CommTermModel temp = new CommTermModel();
                temp.TermName = item;
                // The slug is the URL-encoded name; EditTerm derives it the same way, so the two
                // stay consistent.
                temp.TermSlug = Url.Encode(item);
                temp.TermSeq = count;
                temp.Taxonomy = taxonomy;
                list.Add(temp);
                count++;
            }

            model.TermList = list;
            // Only the service's boolean decides the reply; false sends the failure text instead
            // of "0000".
            bool isSuccess = _service.RelationObject(model);

            if (isSuccess)
            {
                returnMessage = "0000";
            }
            else
            {
                returnMessage = "操作失败";
            }

            return Content(returnMessage);
        }


        /// <summary>
        /// 删除一个 编号，删除集合用逗号分隔，父对象
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="idList"></param>
        /// <param name="ParentObj"></param>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult DeleteTerm(string objectId, string idList, int ParentObj)
        {
            string returnMessage = "0000";
            CommObjTermQModel model = new CommObjTermQModel();
            model.ObjectId = objectId;
            model.ParentObj = ParentObj;
            List<long> list = new List<long>();

            // Each id must parse as a 64-bit integer. A trailing comma or a non-numeric entry
            // makes Convert.ToInt64 throw before any relation is removed.
            string[] termArray = idList.Split(',');

            foreach (string item in termArray)
            {
                list.Add(Convert.ToInt64(item));
            }
            // The service result is not inspected, so the reply is "0000" whenever no exception is
            // thrown.
            _service.DeleteObjTerm(model, list);//解除关系
            
            return Content(returnMessage);
        }


        /// <summary>
        /// 获取新增时标签分类列表
        /// </summary>
        /// <param name="ParentObj"></param>
        /// <returns></returns>
        public ActionResult GetTaxonomyDetail(int ParentObj)
        {
            return Json(_service.GetTaxonomyDetail(ParentObj));
        }

        /// <summary>
        /// 编辑时获取对象已关联的分类及标签
        /// </summary>
        /// <param name="objTerm"></param>
        /// <returns></returns>
        public ActionResult GetObjectTermAll(CommObjTermQModel objTerm)
        {
            return Json(_service.GetObjectTermAll(objTerm));
        }

        /// <summary>
        /// 标签分类分页列表
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public ActionResult GetTaxonomyForPage(CommTaxonomyQModel info)
        {
            // The paging index and size come from the query's PagedSetting, which must be set. The
            // page and its TotalCount are written back into the same query model, so the client
            // receives its filters, the rows and the total in one object.
            PagedList<CommTermTaxonomyDetailModel> list = _service.GetTaxonomyListForPage(info, info.PagedSetting.PagedIndex, info.PagedSetting.PagedSize);
            info.List = list;
            info.Total = list.TotalCount;
            return Json(info);
        }

        /// <summary>
        /// 获取标签分页列表
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public ActionResult GetTermForPage(CommTermQModel info)
        {
            // Same paging pattern as GetTaxonomyForPage, over the tag list.
            PagedList<CommTermModel> list = _service.GetTermListForPage(info, info.PagedSetting.PagedIndex, info.PagedSetting.PagedSize);
            info.List = list;
            info.Total = list.TotalCount;
            return Json(info);
        }

        /// <summary>
        /// 获取某一标签分类下的所有标签
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public ActionResult GetTaxonomyTermForPage(CommTermQModel info)
        {
            // Same paging pattern, with the query limiting the rows to one taxonomy's tags.
            PagedList<CommTermModel> list = _service.GetTaxonomyTermListForPage(info, info.PagedSetting.PagedIndex, info.PagedSetting.PagedSize);
            info.List = list;
            info.Total = list.TotalCount;
            return Json(info);
        }

        /// <summary>
        /// 设置标签是否有效
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult SetTermValid(CommTermModel model)
        {
            string returnMessage = "0000";
            // The reply is "0000" whenever the service call returns without throwing.
            _service.SetTermValid(model);
            return Content(returnMessage);
        }

        /// <summary>
        /// 编辑标签
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult EditTerm(CommTermModel model)
        {
            string returnMessage = "0000";
            // The slug is recomputed from the edited name so that it matches what RelateTerm
            // stores for new tags.
            model.TermSlug = Url.Encode(model.TermName);
            _service.EditTerm(model);
            return Content(returnMessage);
        }

        /// <summary>
        /// 设置标签分类父节点
        /// </summary>
        /// <param name="idList"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult SetTaxonomyParent(string idList, long parentId)
        {
            string returnMessage = "0000";

            List<long> list = new List<long>();

            string[] termArray = idList.Split(',');

            foreach (string item in termArray)
            {
                // Uses the same id parsing as DeleteTerm: every entry must be numeric, or the call
                // throws before the service runs.
                list.Add(Convert.ToInt64(item));
            }

            // Every listed taxonomy gets the same parentId.
            _service.SetTaxonomyParent(list, parentId);

            return Content(returnMessage);
        }


        /// <summary>
        /// 获取标签对象列表
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public ActionResult GetTermObjList(CommTermObjModel info)
        {
            // Returns the objects matching the posted model as a JSON array.
            IList<CommTermObjModel> list = _service.GetTermObjList(info);
            return Json(list);
        }

        /// <summary>
        /// 新增标签对象
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult AddObj(CommTermObjModel model)
        {
            string returnMessage = "0000";
            _service.AddObj(model);
            return Content(returnMessage);
        }

        /// <summary>
        /// 删除对象
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult DeleteObj(CommTermObjModel model)
        {
            string returnMessage = "0000";
            _service.DeleteObj(model);
            return Content(returnMessage);
        }

        /// <summary>
        /// 编辑对象
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult EditObj(CommTermObjModel model)
        {
            string returnMessage = "0000";
            _service.EditObj(model);
            return Content(returnMessage);
        }


        /// <summary>
        /// 新增分类
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult AddTaxonomy(CommTermTaxonomyDetailModel model)
        {
            string returnMessage = "0000";

            // Checks for an existing taxonomy first, so a duplicate is refused with a message
            // instead of being inserted.
            if (_service.IsExistTaxonomy(model))
            {
                returnMessage = "分类已存在";
            }
            else
            {
                _service.AddTaxonomy(model);
            }
            return Content(returnMessage);
        }

        /// <summary>
        /// 删除某一分类
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult DeleteTaxonomy(CommTermTaxonomyDetailModel model)
        {
            string returnMessage = "0000";
            _service.DeleteTaxonomy(model);
            return Content(returnMessage);
        }

        /// <summary>
        /// 编辑某一分类
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult EditTaxonomy(CommTermTaxonomyDetailModel model)
        {
            string returnMessage = "0000";
            _service.EditTaxonomy(model);
            return Content(returnMessage);
        }


        /// <summary>
        /// 词库列表查询
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public ActionResult GetWordForPage(CommTermWordQModel info)
        {
            // Same paging pattern as the tag and taxonomy lists, over the word library.
            PagedList<CommTermWordModel> list = _service.GetWordListForPage(info, info.PagedSetting.PagedIndex, info.PagedSetting.PagedSize);
            info.List = list;
            info.Total = list.TotalCount;
            return Json(info);
        }

        /// <summary>
        /// 分词类型列表
        /// </summary>
        /// <returns></returns>
        public ActionResult GetWordCategory()
        {
            IList<CommTermWordModel> list = _service.GetWordCategoryList();
            return Json(list);
        }

        /// <summary>
        /// 删除词库
        /// </summary>
        /// <param name="WordId"></param>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult DeleteWord(int WordId)
        {
            string returnMessage = "0000";
            // As with the other delete endpoints, the reply is "0000" unless the service throws.
            _service.DeleteWord(WordId);
            return Content(returnMessage);
        }

        public ActionResult TagEdit(string code)
        {
            // The code reaches the edit view through ViewData, because this view is rendered
            // without a model.
            ViewData["code"] = code;
            return View("/Views/Term/Subpage/TagEdit.aspx");
        }
        /// <summary>
        /// These screen actions only return a view and load no data here.
        /// </summary>
        public ActionResult TermManage()
        {
            return View("/Views/Term/TermManage.aspx");
        }

        public ActionResult TermTaxonomy()
        {
            return View("/Views/Term/TermTaxonomy.aspx");
        }


        public ActionResult TermEdit(CommTermModel model)
        {
            // The bound model is handed to the view as is, which prefills the edit form without a
            // service call.
            return View("/Views/Term/Subpage/TermEdit.aspx",model);
        }

        public ActionResult TaxonomyTermEdit(CommTermModel model)
        {
            // Works like TermEdit: the posted tag fields go straight to the taxonomy-specific edit
            // view.
            return View("/Views/Term/Subpage/TaxonomyTermEdit.aspx",model);
        }


        public ActionResult TermObj()
        {
            return View("/Views/Term/TermObj.aspx");
        }

        public ActionResult TermWord()
        {
            return View("/Views/Term/Word.aspx");
        }
    }
}
