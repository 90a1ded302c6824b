/*
 * Marketing activities back office: lists, adds and edits marketing plans, edits the seckill rule
 * of a plan, and manages seckill quotas per tour. Page actions first fill the dropdowns they need
 * into ViewData through the Get...InitData helpers, which read nodes of the dictionary XML. They
 * then load data through the services held in fields. Save actions choose between modify and
 * insert by whether the posted code is empty, and the Ajax endpoints return an int or nothing.
 */
using System;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation;
using BELTETRA.Biz.Vacation.ActivitiesManager;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Model.System;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;
using System.Collections.Generic;
namespace Vacation.Controllers
{
    public class MarketingActivitiesController : BaseController
    {
        #region 变量
        /// <summary>
        /// Prefix for seckill views, which are addressed by full path rather than by action name.
        /// </summary>
        public const string secKillUrl = "/Views/MarketingActivities/SecKill/";
        /// <summary>
        /// Service instances are created with each controller instance and shared by all of its
        /// actions.
        /// </summary>
        private SubOrdersService subOrdersService = new SubOrdersService();
         
        VtMarketingService _vtMarketingService=new VtMarketingService();
        VtSeckillService _vtSeckillService = new VtSeckillService();
        VtSeckillQuotaService _vtSeckillQuotaService = new VtSeckillQuotaService();
        #endregion
        #region 前台视图
        public ActionResult Search()
        {
            return View();
        }
        public ActionResult List()
        {
            ActivitiesQModel qModel = new ActivitiesQModel();
            // The call takes only the dictionary path, so nothing posted with the request filters
            // the list.
            qModel.MarketingModels = _vtMarketingService.SearchMarketings(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            return View(qModel);
        }
        public ActionResult Add()
        {
            GetMarketsInitData();
            return View();
        }

        /// <summary>
        /// Request validation is turned off for this action, so posted fields may contain markup
        /// such as HTML without the request being rejected.
        /// </summary>
        [ValidateInput(false)]
        public ActionResult Save(VtMarketingModel formValues)
        {
            // A non-empty MarketCode means an existing plan to modify; an empty or null one means
            // a new plan to insert.
            if (!formValues.MarketCode.IsNullOrEmpty()) {
                _vtMarketingService.ModifyMarketing(formValues);
            }
            else
            {
                _vtMarketingService.SaveMarketing(formValues);
            }

            // Both paths redirect to the search page rather than returning a view.
            return  RedirectToAction("Search");
        }

        public ActionResult Modify(long id)
        {
            this.GetMarketsInitData();
            VtMarketingModel model = _vtMarketingService.GetMarketingById(id);
            // Editing reuses the Add view, prefilled with the loaded plan.
            return View("Add",model);
        }
        /// <summary>
        /// 秒杀根据市场计划查询秒杀规则
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult AddSecKillRule(VtSeckillModel model)
        {
            this.GetMarketRuleInitData();
            // The posted model itself is handed to the service and the return value is not used;
            // the Scode check below reads the model after this call.
            _vtSeckillService.GetSeckillByMarketCode(model);
            // While Scode is empty the rule is treated as new, and BookPersonNum starts at 2.
            if(model.Scode.IsNullOrEmpty())
                model.BookPersonNum = 2;
            // The plan is fetched by MarketCode alone, wrapped in a fresh VtMarketingModel.
            model.MarketingModel = _vtMarketingService.GetMarketingByCode(new VtMarketingModel()
                                                                              {
                                                                                  MarketCode =
                                                                                      model.MarketCode
                                                                              }, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            return View(secKillUrl + "AddSecKillRule.ascx", model);
        }
        /// <summary>
        /// 秒杀名额查询
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SearchSecKillTours(ActivitiesQModel qModel)
        {
            this.GetSeckillToursInitData();
            // The quota list is loaded for both kinds of request; Ajax requests get just the list
            // partial.
            qModel.SeckillQuotaPagedList = _vtSeckillQuotaService.SearchSeckillQuotaPagedList(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            if (Request.IsAjaxRequest())
            {
                return PartialView(secKillUrl + "SeckillTourList.ascx", qModel);
            }
            else
            {
                return View(secKillUrl + "SearchSecKillTours.aspx", qModel);
            }
        }
        /// <summary>
        /// 产品查询
        /// </summary>
        /// <returns></returns>
        public ActionResult SearchQuotas(ActivitiesQModel qModel)
        {
            this.GetPQuotasInitData();
            qModel.MarketingModel = _vtMarketingService.GetMarketingByCode(new VtMarketingModel() { MarketCode = qModel.MarketCode }, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            // Quotas are loaded only on Ajax requests; the full page is rendered with the plan but
            // without QuotaModels.
            if (Request.IsAjaxRequest())
            {
                qModel.QuotaModels =
                _vtSeckillQuotaService.SearchQuotaPagedList(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View(secKillUrl + "QuotaList.ascx", qModel);
            }
            else
            {
                
            return View(secKillUrl + "SearchQuotas.aspx", qModel);
            }
        }
        public ActionResult AddSeckillQuota(VtSeckillQuotaQModel model)
        {
            // The posted quota query model is handed straight to the add form.
            return View(secKillUrl + "AddSeckillQuota.ascx", model);
        }
        public ActionResult ModifySeckillQuota(long id)
        {
            VtSeckillQuotaModel model = _vtSeckillQuotaService.GetSeckillQuotaById(id);
            return View(secKillUrl + "ModifySeckillQuota.ascx",model);
        }
        #endregion
        #region ajax方法
        /// <summary>
        /// 判断营销活动类型是否已存在
        /// </summary>
        public int CheckMarketingTypeIsExists(VtMarketingModel model)
        {
            // Answers 1 when the service reports the type exists and 0 otherwise.
            if (_vtMarketingService.CheckMarketingTypeIsExists(model))
                return 1;
            else
                return 0;
        }
        /// <summary>
        /// 保存秒杀规则
        /// </summary>
        /// <param name="model"></param>
        public void ModifySecKillRule(VtSeckillModel model)
        {
            // Same rule as Save: a non-empty Scode updates the existing rule, an empty one
            // inserts.
            if (!model.Scode.IsNullOrEmpty())
            {
                _vtSeckillService.ModifySeckillRule(model);
            }
            else
            {
                _vtSeckillService.SaveSeckillRule(model);
            }
        }
        /// <summary>
        /// 判断是否可以对秒杀名额进行修改
        /// </summary>
        /// <returns></returns>
        public int IsCloseSeckillQuota(long id)
        {
            // The service's int answer is passed through to the client unchanged.
            return _vtSeckillQuotaService.IsCloseSeckillQuota(id);
        }
        public void SaveSeckillQuotas(VtSeckillQuotaQModel model)
        {
            // All quotas described by the query model are added in one batch call.
            _vtSeckillQuotaService.AddBatchSeckillQuota(model);
        }
        public void SaveSeckillQuota(VtSeckillQuotaModel model)
        {
            _vtSeckillQuotaService.ModifySeckillQuota(model);
        }
        #endregion
        #region 下拉初始化数据

        /// <summary>
        /// 初始化营销信息
        /// </summary>
        /// <returns></returns>
        private void GetMarketsInitData()
        {

            //活动类型
            ViewData["MarketTypeList"] = GetSelectLists("MarketType");
            //出港城市
            ViewData["OutCityList"] = GetSelectLists("Departcity");
            //是否开启
            ViewData["IsOpenList"] = GetSelectLists("IsOpen");
            //订单类型
            ViewData["OrderDetailTypeList"] = GetMarketingActivitiesOrderDetails();
            //订单外部负责部门
            ViewData["FqDepartment"] = GetFqfDataStr();
        }

        /// <summary>
        /// Example: a node with entries (1, A) and (2, B) yields three items: the placeholder with
        /// an empty value, then A with value 1 and B with value 2. The dictionary file is opened
        /// again on every call, so a page load reads it once per list.
        /// </summary>
        private IList<SelectListItem> GetSelectLists(string nodeName)
        {  //读取字典文件
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");
            var dictionary = new XMLTools(path);

            IList<SysDictionary> model = dictionary.GetDictionaryList(nodeName);
            List<SelectListItem> selectList = new List<SelectListItem> { new SelectListItem { Text = "-- 请选择 --", Value = "" } };
            foreach (SysDictionary sysDictionary in model)
            {
                var item = new SelectListItem { Text = sysDictionary.Value, Value = sysDictionary.Key };
                selectList.Add(item);
            }
            return selectList;
        }
        private IList<SelectListItem> GetMarketingActivitiesOrderDetails()
        {
            var list = subOrdersService.GetMarketingActivitiesOrderDetails();
            List<SelectListItem> selectList = new List<SelectListItem> { new SelectListItem { Text = "-- 请选择 --", Value = "" } };
            foreach (var subOrdersDetailModel in list)
            {
                // A null XmlKey becomes an empty value, the same as the placeholder's.
                var item = new SelectListItem
                {
                    Text = subOrdersDetailModel.SubOrdersName,
                    Value = subOrdersDetailModel.XmlKey == null ? "" : subOrdersDetailModel.XmlKey.ToString()
                };
                selectList.Add(item);
            }
            return selectList;
        }
        private string GetFqfDataStr()
        {
            // Builds a JSON array by hand, one object per order detail with Key, Value and Code.
            // Example: details (1, D1, C1) and (2, D2, C2) give
            // [{"Key":"1","Value":"D1","Code":"C1"},{"Key":"2","Value":"D2","Code":"C2"}] once the
            // trailing comma is trimmed; an empty list gives [].
            string data = "[";
            // The order details are fetched again here, separately from the call in
            // GetMarketingActivitiesOrderDetails.
            var list = subOrdersService.GetMarketingActivitiesOrderDetails();
            foreach (var subOrdersDetailModel in list)
            {
                data = data + "{\"Key\":\"" + subOrdersDetailModel.XmlKey + "\",\"Value\":\"" + subOrdersDetailModel.DepartmentName + "\",\"Code\":\"" + subOrdersDetailModel.Deparmentcode + "\"},";
            }
            data = data.TrimEnd(',') + "]";
            return data;
        }
        /// <summary>
        /// 秒杀规则下拉
        /// </summary>
        private void GetMarketRuleInitData()
        {
            ViewData["PayTypeList"] = GetSelectLists("MarketPayType");
            ViewData["PersonList"] = GetSelectLists("MarketPartaker");
        }
        /// <summary>
        /// 秒杀线路下拉框
        /// </summary>
        private void GetSeckillToursInitData()
        {
            ViewData["PTypeList"] = GetSelectLists("ProductType");
            ViewData["LineClassList"] = GetSelectLists("LineClass");
            // IsOpenList is filled from the same node and under the same key as in
            // GetMarketsInitData.
            ViewData["IsOpenList"] = GetSelectLists("IsOpen");
            ViewData["SeckillStateList"] = GetSelectLists("SeckillState");
        }
        /// <summary>
        /// 秒杀产品名额
        /// </summary>
        private void GetPQuotasInitData()
        {
            // Only the product type and line class lists are needed on the quota search page.
            ViewData["PTypeList"] = GetSelectLists("ProductType");
            ViewData["LineClassList"] = GetSelectLists("LineClass");
        }
        #endregion
    }
}
