/*
 * Runs an admin page for hot topic records: listing, searching, paging, adding, editing and
 * switching records between valid and invalid, all through one HotTopicsService. After an add or
 * update, the action sets a message in ViewData and then calls HotTopic to render the landing
 * list. Every list query asks for 8 rows per page.
 */
using System.Web.Mvc;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core.Web;

namespace Vacation.Controllers
{
    public class HotTopicsController : BaseController
    {
        private readonly HotTopicsService _service;

        public HotTopicsController()
        {
            _service = new HotTopicsService();
        }
        public ActionResult HotTopic()
        {
            // The landing list filters on IsAvlid 3 and shows page 1.
            HotTopicsQModel m = new HotTopicsQModel()
            {
                HotTopic = new HotTopicsModel(),
                HotTopicList = _service.GetHotTopicsList(new HotTopicsModel(){IsAvlid= 3},1, 8)
            };
            return View("HotTopics", m);
        }
        public ActionResult InitAddHotTopic()
        {
            HotTopicsQModel m = new HotTopicsQModel()
            {
                HotTopic = new HotTopicsModel()
            };//初始化对象
            return View("AddHotTopic", m);
        }

        public ActionResult AddHotTopic(HotTopicsQModel model)
        {
            // The creator is taken from the logged-in user's login id, replacing any value that
            // was posted.
            model.HotTopic.CreateBy = GlobalContext.Current.UserInfo.LoginId;
            _service.AddHotTopics(model.HotTopic);

            ViewData["Message"] = "添加成功。";
            model.HotTopic = new HotTopicsModel();//重新初始化对象
            // The message set above still reaches this view because it is rendered in the same
            // request.
            return this.HotTopic();//查询主页
        }
        public ActionResult UpdateHotTopic(HotTopicsQModel model)
        {
            _service.UpdateHotTopics(model.HotTopic);
            ViewData["Message"] = "修改成功。";
            return this.HotTopic();//查询主页
        }

        /// <summary>
        /// 查询表单提交
        /// </summary>
        /// <param name="model">表单数据</param>
        /// <returns>查询结果视图</returns>
        public ActionResult QueryHotTopicList(HotTopicsQModel model)
        {
            // A new search always starts again at page 1.
            model.HotTopicList = _service.GetHotTopicsList(model.HotTopic,1, 8);
            return View("HotTopicsList", model);
        }

        /// <summary>
        /// 根据TopicCode修改
        /// </summary>
        public ActionResult EditByCode(string code)
        {
            // A missing code shows the landing list instead of an edit form.
            if (code == null)
                return this.HotTopic();
            HotTopicsQModel m = new HotTopicsQModel()
            {
                HotTopic = _service.GetModelByCode(new HotTopicsModel() { TopicCode = code })
            };
            return View("ModifiedHotTopic", m);
        }

        public string EditIsAvlid(string code,int isAvlid)
        {
            // Any nonzero isAvlid is stored as 1. For example, 5 is saved as 1 and returns "有效".
            _service.UpdateAvlidByCode(new HotTopicsModel() { TopicCode = code ,IsAvlid = isAvlid==0?0:1});
            return isAvlid == 0 ? "无效" : "有效" ;
        }


        /// <summary>
        /// 用于分页操作
        /// </summary>
        /// <param name="qmodel">前台所有条件的封装</param>
        public ActionResult Paging(HotTopicsQModel qmodel)
        {
            // The posted search criteria are kept, so paging moves through the same filtered
            // results.
            qmodel.HotTopicList = _service.GetHotTopicsList(qmodel.HotTopic, qmodel.PagedSetting.PagedIndex, 8);
            return View("HotTopicsList", qmodel);
        }
    }
}
