/*
 * Shows one hot topic with its related products and links products to it. InitHotInformationTopic
 * builds the page model from the topic code and stores that code in PtModel.TopicsCode.
 * QueryProduct and Paging read the code back from the posted model, so the view must post it. Both
 * queries fetch 10 rows, QueryProduct from page 1 and Paging from PagedSetting.PagedIndex. Related
 * takes a '$'-joined list of product codes and adds one topic link per code for the current login.
 */
using System;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;

namespace Vacation.Controllers
{
    /// <summary>
    /// 热门主题
    /// </summary>
    public class HotInformationTopicsController : BaseController
    {
        private readonly HotInformationTopicsManagerService _service;

        /// <summary>
        /// 热门主题构造方法
        /// </summary>
        public HotInformationTopicsController()
        {
            _service = new HotInformationTopicsManagerService();
        }

        /// <summary>
        /// 初始化热门主题
        /// </summary>
        /// <param name="code">主题代码</param>
        /// <returns></returns>
        public ActionResult InitHotInformationTopic(string code)
        {
            // A missing code sends the browser to the topic list, and returning null renders
            // nothing further from this action.
            if (code == null)
            {
                Response.Redirect("~/HotTopics/HotTopic");
                return null;
            }
            // InformationList starts empty so the product list section can render before any query
            // has run.
            var Data = new HotInformationTopicsQModel()
            {
                Topic = _service.GetModelByCode(code),
                PtModel = new HotInformationTopicsModel { TopicsCode = code },
                RelatedList = _service.GetProductByCode(code, Server.MapPath("~/XMLDocument/Dictionary.xml")),
                InformationList = new PagedList<HotInformationModel>()
            };
            return View("ProductTopics", Data);
        }

        /// <summary>
        /// 查询相关产品
        /// </summary>
        /// <param name="qModel">查询条件</param>
        /// <returns></returns>
        public ActionResult QueryProduct(HotInformationTopicsQModel qModel)
        {
            qModel.InformationList = _service.QueryProduct(qModel, qModel.PtModel.TopicsCode, 1, 10,
                Server.MapPath("~/XMLDocument/Dictionary.xml"));
            return View("ProductTopicsList", qModel);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="model">查询条件</param>
        /// <returns></returns>
        public ActionResult Paging(HotInformationTopicsQModel model)
        {
            model.InformationList = _service.QueryProduct(model, model.PtModel.TopicsCode, model.PagedSetting.PagedIndex,
               10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            return View("ProductTopicsList", model);
        }

        /// <summary>
        /// 关联产品
        /// </summary>
        /// <param name="code">产品代码集合</param>
        /// <param name="topicsCode">主题代</param>
        /// <returns></returns>
        public string Related(string code, string topicsCode)
        {
            if (code == null)
            {
                return "";
            }
            // Empty pieces from leading, trailing or doubled separators are skipped; for example,
            // "A$$B$" adds links for A and B only.
            string[] codes = code.Split('$');
            HotInformationTopicsQModel model = new HotInformationTopicsQModel();
            foreach (string item in codes)
            {
                if (item != "")
                {
                    // One model object is reused, and only its PtModel is replaced before each
                    // AddInformationTopics call.
                    model.PtModel = new HotInformationTopicsModel
                    {
                        TopicsCode = topicsCode,
                        InformationCode = item,
                        Creadeby = GlobalContext.Current.UserInfo.LoginId
                    };
                    _service.AddInformationTopics(model);
                }
            }
            // Any non-null input gets "ok", even when every piece was empty; a null code gets an
            // empty string.
            return "ok";
        }
    }
}
