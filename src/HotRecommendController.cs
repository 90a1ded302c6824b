/*
 * Provides admin screens for recommendation modules and the products placed in them. The
 * module-level actions (list, save, delete) each require the logged-in user to hold the function
 * whose URL is "/HotRecommend/SearchHotRecommend", and each ends by rendering the module list
 * again through SearchHotRecommend. The product-level actions (add, move, delete) write through
 * the shared HotRecommendManagerService. They then call SearchHotProductRecommend with id 1, so
 * the response is the partial product list for the same module code and departure city. InitData
 * reads the departure-city choices for the views from Dictionary.xml.
 */
namespace Vacation.Controllers
{
    using BELTETRA.Biz.Vacation.ManagerService;
    using BELTETRA.Core;
    using BELTETRA.Core.Tools;
    using BELTETRA.Core.Web;
    using BELTETRA.NewModels.Model.Vacation;
    using BELTETRA.NewModels.QModel.Vacation;
    using BELTETRA.Web.MVC.Controllers;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Mvc;

    public class HotRecommendController : BaseController
    {
        /// <summary>
        /// Service used by every action; the constructor creates a new one for each controller
        /// instance.
        /// </summary>
        private HotRecommendManagerService _service;

        public HotRecommendController()
        {
            _service = new HotRecommendManagerService();
        }

        /// <summary>
        /// 查询推荐板块产品
        /// </summary>
        /// <returns></returns>
        public ActionResult SearchHotRecommend()
        {
            #region 当前用户没有访问权限跳转到错误页面 Assert ======================
            // Access is granted when at least one of the user's functions has a non-empty Url
            // equal, case-sensitively, to "/HotRecommend/SearchHotRecommend". The empty branch
            // lets control fall through to the listing; otherwise the user is redirected to the
            // Error controller's NoAuthorityAccess action.
            if (BELTETRA.Core.Web.GlobalContext.Current.LoginUserFunctions.Where(function => !function.Url.IsNullOrEmpty() && function.Url.Equals("/HotRecommend/SearchHotRecommend")).Count() > 0)
            {
            }
            else
            {
                return RedirectToAction("NoAuthorityAccess", "Error");
            }
            #endregion
            var model = new HotRecommendQModel();
            model.HotRecommendList = _service.GetHotRecommendModuleList();
            return View("HotRecommend", model);
        }

        /// <summary>
        /// 进入新增或修改推荐版块基本信息页面
        /// </summary>
        /// <returns></returns>
        public ActionResult ModifyHotRecommend(string code)
        {
            // Only null selects the add form. An empty string still counts as a code and is looked
            // up for the edit form.
            if (code != null)
            {
                var model = new HotRecommendQModel();
                model.HotRecommendModuleModel = _service.GetHotRecommendModule(new HotRecommendModuleModel() { RecommendModuleCode = code });
                return View("EditHotRecommend", model);
            }
            return View("AddHotRecommend");
        }

        /// <summary>
        /// 保存推荐版块基本信息
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SaveHotRecommend(HotRecommendQModel qModel)
        {
            // Same permission rule as SearchHotRecommend, checked before any write happens.
            if (BELTETRA.Core.Web.GlobalContext.Current.LoginUserFunctions.Where(function => !function.Url.IsNullOrEmpty() && function.Url.Equals("/HotRecommend/SearchHotRecommend")).Count() == 0)
                return RedirectToAction("NoAuthorityAccess", "Error");
            // A RecommendModuleId of 0 marks a new module, which is inserted; any other id updates
            // the existing module. The response is the refreshed module list, which runs the
            // permission check again.
            if (qModel.HotRecommendModuleModel.RecommendModuleId != 0)
                _service.UpdateHotRecommendModule(qModel.HotRecommendModuleModel);
            else
                _service.AddHotRecommendModule(qModel.HotRecommendModuleModel);
            return SearchHotRecommend();
        }

        /// <summary>
        /// 删除推荐板块信息
        /// </summary>
        /// <param name="code"></param>
        /// <param name="hotCode"></param>
        /// <returns></returns>
        public ActionResult DeteleHtRecommend(string code, string hotCode)
        {
            if (BELTETRA.Core.Web.GlobalContext.Current.LoginUserFunctions.Where(function => !function.Url.IsNullOrEmpty() && function.Url.Equals("/HotRecommend/SearchHotRecommend")).Count() == 0)
                return RedirectToAction("NoAuthorityAccess", "Error");
            // Nothing is deleted when hotCode is null or empty. Convert.ToInt32 turns a null code
            // into 0 and throws FormatException for non-numeric text.
            if (!hotCode.IsNullOrEmpty())
                _service.DeleteHotRecommendModule(Convert.ToInt32(code), hotCode);
            return SearchHotRecommend();
        }

        /// <summary>
        /// 查询推荐板块产品信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActionResult SearchHotProductRecommend(string code, int? id, string departcityValue)
        {
            try
            {
                // Fills ViewData["DepartcityList"] before either return, because both views may
                // show the city drop-down.
                InitData();//出发城市
                HotRecommendQModel model = new HotRecommendQModel();
                model.HotRecommendModuleModel = _service.GetHotRecommendModule(new HotRecommendModuleModel() { RecommendModuleCode = code });
                model.InfoList = new PagedList<HotInformationModel>();
                // Without a departure city, only the module header is shown, with an empty
                // InfoList and no product list. Products are fetched by module code and city
                // together.
                if (departcityValue == null)
                {
                    return View("HotProductRecommend", model);
                }
                model.HotProductRecommendList = _service.GetHotProductRecommend(new HotProductRecommendModuleModel() { RecommendModuleCode = code, Departcity = departcityValue }, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // A value in id selects the partial list view; the product actions below pass 1 to
                // get it.
                return View(id.HasValue ? "HotProductRecommendList" : "HotProductRecommend", model);
            }
            catch (Exception e)
            {
                // The failure is logged and rethrown, so the caller still sees the exception.
                e.WriteLog("错误", LogMessageType.Error);
                throw;
            }
        }

        /// <summary>
        /// 产品信息分页
        /// </summary>        
        public ActionResult Paging(HotRecommendQModel model)
        {
            // The posted model supplies the filter and the page index, and the page size is fixed
            // at 10. The model returned by the service replaces the posted one.
            model = _service.GetInfoByCondition(model, model.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            return View("ProductManagementList", model);
        }

        /// <summary>
        /// 保存选中的推荐板块产品
        /// </summary>
        /// <param name="chkOp"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActionResult SaveHotProductRecommend(string chkOp, string code, string departcityValue, int count)
        {
            try
            {
                // Positions continue after count, the number of products already placed. The
                // counter is advanced before the empty check, so empty entries still use up a
                // position. Example: chkOp "A||B" with count 3 gives A position 4, skips 5, and
                // gives B position 6.
                int locationIndex = count;
                // A null chkOp makes Split throw NullReferenceException, which is logged and
                // rethrown below.
                string[] moduleId = chkOp.Split('|');
                foreach (var item in moduleId)
                {
                    locationIndex++;
                    if (item == "")
                    {
                        continue;
                    }
                    HotProductRecommendModuleModel model = new HotProductRecommendModuleModel() { ProductCode = item, LocationIndex = locationIndex, RecommendModuleCode = code, Departcity = departcityValue };
                    // Every code is checked before anything is inserted. If one product already
                    // exists, the action returns the text "False" and adds no rows.
                    if (_service.CheckExist(model))
                        return Content("False");
                }

                // The second pass repeats the same numbering on count, so each product is added at
                // the position it was checked with.
                foreach (var item in moduleId)
                {
                    count++;
                    if (item == "")
                    {
                        continue;
                    }
                    HotProductRecommendModuleModel model = new HotProductRecommendModuleModel() { ProductCode = item, LocationIndex = count, RecommendModuleCode = code, Departcity = departcityValue };
                    _service.AddHotProductRecommend(model);
                }


                // Returns the partial product list for the same module and city.
                return SearchHotProductRecommend(code, 1, departcityValue);
            }
            catch (Exception e)
            {
                e.WriteLog("错误", LogMessageType.Error);
                throw;
            }
        }

        /// <summary>
        /// 移动产品
        /// </summary>
        /// <param name="recommendModuleCode"></param>
        /// <param name="locationIndex"></param>
        /// <param name="judge"></param>
        /// <returns></returns>
        public ActionResult MoveHotProductRecommend(string recommendModuleCode, string locationIndex, string judge, int id, string departcityValue)
        {

            try
            {
                // If any of the three values is null, nothing moves, but the list is still
                // rendered.
                if (recommendModuleCode != null && locationIndex != null && judge != null)
                {
                    int locationIndexhelp = 0;
                    int locationIndexhelp2 = 0;
                    // "up" pairs the given position with the next one, and "down" pairs it with
                    // the previous one. For judge "up" and locationIndex "5", the pair is 5 and 6.
                    // Any other judge leaves both at 0, and a non-numeric locationIndex throws
                    // FormatException.
                    switch (judge)
                    {
                        case "up":
                            locationIndexhelp = Convert.ToInt32(locationIndex);
                            locationIndexhelp2 = Convert.ToInt32(locationIndex) + 1;
                            break;
                        case "down":
                            locationIndexhelp = Convert.ToInt32(locationIndex);
                            locationIndexhelp2 = Convert.ToInt32(locationIndex) - 1;
                            break;
                    }
                    _service.GetHotProductRecommend(new HotProductRecommendModuleModel() { LocationIndexhelp = locationIndexhelp, LocationIndex = locationIndexhelp2, RecommendModuleCode = recommendModuleCode, Departcity = departcityValue });

                    // The update receives both positions, the module code and the row id.
                    _service.UpdateMoveHotProductRecommend(new HotProductRecommendModuleModel() { LocationIndexhelp = locationIndexhelp, LocationIndex = locationIndexhelp2, RecommendModuleCode = recommendModuleCode, Id = id });

                }
                return SearchHotProductRecommend(recommendModuleCode, 1, departcityValue);
            }
            catch (Exception e)
            {
                e.WriteLog("错误", LogMessageType.Error);
                throw;
            }
        }

        /// <summary>
        /// 删除推荐板块产品
        /// </summary>
        /// <param name="recommendModuleCode"></param>
        /// <param name="locationIndex"></param>
        /// <returns></returns>
        public ActionResult DeleteHotProductRecommend(int id, string recommendModuleCode, int locationIndex, string departcityValue)
        {

            try
            {
                // The position is passed along with the id, module code and city, and the
                // refreshed list follows.
                _service.DeleteHotProductRecommend(id, recommendModuleCode, locationIndex, departcityValue);
                return SearchHotProductRecommend(recommendModuleCode, 1, departcityValue);
            }
            catch (Exception e)
            {
                e.WriteLog("错误", LogMessageType.Error);
                throw;
            }
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {

            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools xmlTool = new XMLTools(path);
            List<SelectListItem> items = new List<SelectListItem>();
            #region 出发地
            // The first entry has an empty Value, so the drop-down starts with no city chosen.
            SelectListItem item = new SelectListItem() { Value = "", Text = "--请选择--" };
            var cities = xmlTool.GetDictionaryList("Departcity");
            items.Add(item);
            // Each Departcity dictionary entry becomes one option, with its key as the value and
            // its text as the label.
            foreach (var city in cities)
            {
                item = new SelectListItem() { Value = city.Key, Text = city.Value };
                items.Add(item);
            }
            ViewData["DepartcityList"] = items;
            #endregion
        }
    }
}
