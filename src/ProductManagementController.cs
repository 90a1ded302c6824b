/*
 * Drives the hot-product workflow of the vacation back office: dictionary lookups returned as JSON
 * for drop-downs, copy, delete, submit for audit, audit pass or fail, putting products on and off
 * line, and three filtered, paged lists. Each change builds a fresh HotInformationModel holding
 * only the product code plus the target State and IsHandled, hands it to ProductManagementService,
 * then queries again through GetInfoByCondition with a page size of 10. CurrentProductState picks
 * the list: 1 renders PendingProductList, 2 ProductManagementList, 3 HandledProductList. The audit
 * and online actions first require a user function whose URL contains the action's path, and
 * failures are logged and redirected to the Error controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.NewModels.Model.Vacation;
using System.Web.Mvc;
using BELTETRA.Core;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Core.Web;
using BELTETRA.Core.Tools;

namespace Vacation.Controllers
{
    public class ProductManagementController : BaseController
    {
        /// <summary>
        /// 服务层对象
        /// </summary>
        private ProductManagementService _service;
        /// <summary>
        /// Each controller instance creates its own ProductManagementService, and MVC builds a
        /// controller per request, so no service instance is shared between requests.
        /// </summary>
        public ProductManagementController()
        {
            _service = new ProductManagementService();
        }

        /// <summary>
        /// 热门产品状态 下拉
        /// </summary>
        /// <returns></returns>
        public ActionResult GetState()
        {
            // Builds a new XMLTools over the dictionary file on every call and returns the
            // HotInfoState group as JSON; the sibling lookups below differ only in the group name
            // they read.
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools tools = new XMLTools(path);
            return Json(tools.GetDictionaryList("HotInfoState"));
        }

        /// <summary>
        /// 出发城市
        /// </summary>
        /// <returns></returns>
        public ActionResult GetDepartcity()
        {
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools tools = new XMLTools(path);
            return Json(tools.GetDictionaryList("Departcity"));
        }

        /// <summary>
        /// 产品类型
        /// </summary>
        /// <returns></returns>
        public ActionResult GetProductType()
        {
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools tools = new XMLTools(path);
            return Json(tools.GetDictionaryList("ProductType"));
        }

        /// <summary>
        /// 线路类型
        /// </summary>
        /// <returns></returns>
        public ActionResult GetLineType()
        {
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools tools = new XMLTools(path);
            return Json(tools.GetDictionaryList("LineClass"));
        }

        /// <summary>
        /// 紧急程度
        /// </summary>
        /// <returns></returns>
        public ActionResult GetUrgency()
        {
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools tools = new XMLTools(path);
            return Json(tools.GetDictionaryList("Urgency"));
        }

        /// <summary>
        /// 行程安排
        /// </summary>
        /// <returns></returns>
        public ActionResult GetSchedule()
        {
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools tools = new XMLTools(path);
            return Json(tools.GetDictionaryList("Schedule"));
        }



        /// <summary>
        /// 产品上下线
        /// </summary>
        /// <param name="code"></param>
        /// <param name="state"></param>
        public void SetOnLine(string code, string state)
        {
            // Returns no view: it acts only when state parses as 5 or 6 and the user holds the
            // function whose URL contains the matching path, 5 checking SetProductOnLine and 6
            // SetProductDownLine. Any other input, such as "7" or "abc", returns without doing
            // anything. Unlike SetProductOnLine and SetProductDownLine it sets no IsHandled value
            // and renders no list.
            int intstate;
            if (int.TryParse(state, out intstate) && (intstate == 5 || intstate == 6)
                && GlobalContext.Current.LoginUserFunctions.Where(a => !a.Url.IsNullOrEmpty() && a.Url.Contains(intstate == 5 ? "/ProductManagement/SetProductOnLine" : "/ProductManagement/SetProductDownLine")).Count() > 0)
            {
                intstate =  int.Parse(state);//不知道为什么在控制器中Ajax调用不能修改bool为true，在后台中用true判断=》1能够修改，故用int类型进行判断
                _service.SetState(new HotInformationModel() { InformationCode = code, State = intstate });
            }
        }

        /// <summary>
        /// 复制热门产品
        /// </summary>
        /// <param name="formValue"></param>
        /// <returns></returns>
        public ActionResult CopyProduct(HotInformationModel formValue)
        {
            try
            {
                // Only the code reaches the service, so other posted fields have no effect on the
                // copy.
                HotInformationModel model = new HotInformationModel() { InformationCode = formValue.InformationCode };
                _service.CopyProduct(model);
                // When InformationCodeS is empty the posted code is cleared before the posted
                // model becomes the query's Info, so the list query gets an empty InformationCode
                // instead of the code just copied; the service call above used its own model,
                // which still holds the code.
                if (formValue.InformationCodeS.IsNullOrEmpty()) formValue.InformationCode = "";
                HotInformationQModel qModel = new HotInformationQModel();
                qModel.Info = formValue;
                qModel.CurrentProductState = 2;//存在查名下的产品 设置currentProductState 为 2 
                // The page index is read from a freshly created query model, not from the request,
                // so the refreshed list opens on whatever page a new HotInformationQModel holds;
                // the page size is fixed at 10.
                qModel = _service.GetInfoByCondition(qModel, qModel.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View("ProductManagementList", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }


        /// <summary>
        /// 复制已处理产品
        /// </summary>
        /// <param name="formValue"></param>
        /// <returns></returns>
        public ActionResult CopyProductH(HotInformationModel formValue)
        {
            try
            {
                HotInformationModel model = new HotInformationModel() { InformationCode = formValue.InformationCode };
                // Same copy as CopyProduct; only the refresh that follows differs, querying state
                // 3 and rendering HandledProductList so the user stays on the handled list.
                _service.CopyProduct(model);
                if (formValue.InformationCodeS.IsNullOrEmpty()) formValue.InformationCode = "";
                HotInformationQModel qModel = new HotInformationQModel();
                qModel.Info = formValue;
                qModel.CurrentProductState = 3;//已处理产品 设置currentProductState 为 3 
                qModel = _service.GetInfoByCondition(qModel, qModel.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View("HandledProductList", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 删除产品
        /// </summary>
        /// <param name="formValue"></param>
        /// <returns></returns>
        public ActionResult DeleteProduct(HotInformationModel formValue)
        {
            try
            {
                HotInformationModel model = new HotInformationModel() { InformationCode = formValue.InformationCode };
                // Deletes by code only, then refreshes with state 2 and ProductManagementList, the
                // same list CopyProduct returns to.
                _service.DeleteProduct(model);
                if (formValue.InformationCodeS.IsNullOrEmpty()) formValue.InformationCode = "";
                HotInformationQModel qModel = new HotInformationQModel();
                qModel.Info = formValue;
                qModel.CurrentProductState = 2;
                qModel = _service.GetInfoByCondition(qModel, qModel.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View("ProductManagementList", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 提交审核
        /// </summary>
        /// <param name="formValue"></param>
        /// <returns></returns>
        public ActionResult SubmitAudit(HotInformationModel formValue)
        {
            try
            {
                HotInformationModel model = new HotInformationModel() { InformationCode = formValue.InformationCode };
                // State 12 with IsHandled 0 marks the product as not yet handled; no user function
                // is checked for this step, and the view returns to the state 2 list.
                model.State = 12;
                model.IsHandled = 0;
                _service.SetState(model);
                if (formValue.InformationCodeS.IsNullOrEmpty()) formValue.InformationCode = "";
                HotInformationQModel qModel = new HotInformationQModel();
                qModel.Info = formValue;
                qModel.CurrentProductState = 2; 
                qModel = _service.GetInfoByCondition(qModel, qModel.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View("ProductManagementList", qModel);
            }
            catch(Exception  ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }




        #region 对下拉框选择状态值确认设置当前产品管理状态

        /// <summary>
        /// 审核通过
        /// </summary>
        /// <param name="formValue"></param>
        /// <returns></returns>
        public ActionResult AuditProduct(HotInformationModel formValue)
        {
            try
            {
                // Access is granted when any of the user's functions has a non-empty URL
                // containing this path; the test is a substring match, so a longer URL that
                // contains it also qualifies. Without a match nothing changes and the user is sent
                // to NoAuthorityAccess.
                if (GlobalContext.Current.LoginUserFunctions.Where(a => !a.Url.IsNullOrEmpty() && a.Url.Contains("/ProductManagement/AuditProduct")).Count() > 0)
                {
                    HotInformationModel model = new HotInformationModel() { InformationCode = formValue.InformationCode };
                    // A pass sets State 2 and IsHandled 1; TestProduct uses the same shape with
                    // State 3.
                    model.State = 2;
                    model.IsHandled = 1;
                    _service.SetState(model);
                    // Ajax callers get the pending list re-rendered with state 1; a normal request
                    // is redirected to the ProductManagement start page instead.
                    if (Request.IsAjaxRequest())
                    {
                        if (formValue.InformationCodeS.IsNullOrEmpty()) formValue.InformationCode = "";
                        HotInformationQModel qModel = new HotInformationQModel();
                        qModel.Info = formValue;
                        qModel.CurrentProductState = 1;
                        // As in CopyProduct, Info is the posted model with its code possibly
                        // cleared, and the page index is that of a new query model.
                        qModel = _service.GetInfoByCondition(qModel, qModel.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                        return View("PendingProductList", qModel);
                    }
                    return RedirectToAction("ProductManagement");
                }
                return RedirectToAction("NoAuthorityAccess", "Error");
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }



        /// <summary>
        /// 审核失败
        /// </summary>
        /// <param name="formValue"></param>
        /// <returns></returns>
        public ActionResult TestProduct(HotInformationModel formValue)
        {
            try
            {
                if (GlobalContext.Current.LoginUserFunctions.Where(a => !a.Url.IsNullOrEmpty() && a.Url.Contains("/ProductManagement/TestProduct")).Count() > 0)
                {
                    HotInformationModel model = new HotInformationModel() { InformationCode = formValue.InformationCode };
                    // State 3 with IsHandled 1 records the failed audit; the rest mirrors
                    // AuditProduct, including the redirect for non-Ajax requests.
                    model.State = 3;
                    model.IsHandled = 1;
                    _service.SetState(model);
                    if (Request.IsAjaxRequest())
                    {
                        if (formValue.InformationCodeS.IsNullOrEmpty()) formValue.InformationCode = "";
                        HotInformationQModel qModel = new HotInformationQModel();
                        qModel.Info = formValue;
                        qModel.CurrentProductState = 1; 
                        qModel = _service.GetInfoByCondition(qModel, qModel.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                        return View("PendingProductList", qModel);
                    }
                    return RedirectToAction("ProductManagement");
                }
                return RedirectToAction("NoAuthorityAccess", "Error");
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 产品上架
        /// </summary>
        /// <param name="formValue"></param>
        /// <returns></returns>
        public ActionResult SetProductOnLine(HotInformationModel formValue)
        {
            try
            {
                if (GlobalContext.Current.LoginUserFunctions.Where(a => !a.Url.IsNullOrEmpty() && a.Url.Contains("/ProductManagement/SetProductOnLine")).Count() > 0)
                {
                    HotInformationModel model = new HotInformationModel() { InformationCode = formValue.InformationCode };
                    // State 5 with IsHandled 1; unlike the audit actions this always renders the
                    // pending list, whether or not the request is Ajax.
                    model.State = 5;
                    model.IsHandled = 1;
                    _service.SetState(model);
                    if (formValue.InformationCodeS.IsNullOrEmpty()) formValue.InformationCode = "";
                    HotInformationQModel qModel = new HotInformationQModel();
                    qModel.Info = formValue;
                    qModel.CurrentProductState = 1;
                    qModel = _service.GetInfoByCondition(qModel, qModel.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                    return View("PendingProductList", qModel);
                }
                return RedirectToAction("NoAuthorityAccess", "Error");
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 产品下架
        /// </summary>
        /// <param name="formValue"></param>
        /// <returns></returns>
        public ActionResult SetProductDownLine(HotInformationModel formValue)
        {
            try
            {
                if (GlobalContext.Current.LoginUserFunctions.Where(a => !a.Url.IsNullOrEmpty() && a.Url.Contains("/ProductManagement/SetProductDownLine")).Count() > 0)
                {
                    HotInformationModel model = new HotInformationModel() { InformationCode = formValue.InformationCode };
                    // State 6 with IsHandled 1, followed by the state 2 ProductManagementList
                    // rather than the pending list shown after going online.
                    model.State = 6;
                    model.IsHandled = 1;
                    _service.SetState(model);
                    if (formValue.InformationCodeS.IsNullOrEmpty()) formValue.InformationCode = "";
                    HotInformationQModel qModel = new HotInformationQModel();
                    qModel.Info = formValue;
                    qModel.CurrentProductState = 2;
                    qModel = _service.GetInfoByCondition(qModel, qModel.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                    return View("ProductManagementList", qModel);
                }
                return RedirectToAction("NoAuthorityAccess", "Error");
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        #endregion

        /// <summary>
        /// 查看产品所处于状态
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int CheckState(HotInformationModel model)
        {
            // Returns the state number the service reports; because the action returns an int, MVC
            // writes that number as the plain response content.
            return _service.CheckState(model);
        }

        public bool CheckStateAndIsHandle(HotInformationModel model,int state,int ishandle)
        {
            // True only when both the state and the handled flag reported by the service equal the
            // arguments; matching one alone gives false. For example, state 2 with ishandle 1 is
            // true only for a product the service reports as State 2 and IsHandled 1.
            HotInformationModel hi = _service.CheckStateAndIsHandle(model);
            if (hi.State == state && hi.IsHandled == ishandle)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 产品管理首页
        /// </summary>
        /// <returns></returns>
        public ActionResult ProductManagement()
        {
            try
            {
                // The start page renders with an empty paged list, so no query runs until the user
                // searches or opens one of the lists.
                HotInformationQModel qModel = new HotInformationQModel();
                qModel.InfoList = new PagedList<HotInformationModel>();
                return View("ProductManagement", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 产品搜索
        /// </summary>
        /// <returns></returns>
        public ActionResult QueryProduct(HotInformationQModel qModel)
        {
            try
            {
                string path = Server.MapPath("~/XMLDocument/Dictionary.xml");
                // A new search always starts on page 1 with 10 rows, whatever page the posted
                // model carried; Paging continues from the model's own PagedIndex.
                qModel = _service.GetInfoByCondition(qModel, 1, 10, path);
                return View("SearchProductList", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 搜索分页
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult Paging(HotInformationQModel model)
        {
            try
            {
                // Uses the posted page index and leaves CurrentProductState as posted, so paging
                // keeps whatever filter the search form sent.
                model = _service.GetInfoByCondition(model, model.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View("SearchProductList", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }


        /// <summary>
        /// 待审查
        /// </summary>
        /// <returns></returns>
        public ActionResult SearchPendingProduct(HotInformationQModel model)
        {
            try
            {
                // Forcing state 1 overrides any posted value so this action always shows the
                // pending list; the two actions below do the same with 2 and 3.
                model.CurrentProductState = 1;
                model = _service.GetInfoByCondition(model, model.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View("PendingProductList", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 查下名下产品
        /// </summary>
        /// <returns></returns>
        public ActionResult SearchProductManagement(HotInformationQModel model)
        {
            try
            {
                // State 2 is the list that the copy, delete, submit and down-line actions return
                // to.
                model.CurrentProductState = 2;
                model = _service.GetInfoByCondition(model, model.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View("ProductManagementList", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 查看已处理产品
        /// </summary>
        /// <returns></returns>
        public ActionResult SearchHandledProduct(HotInformationQModel model)
        {
            try
            {
                // State 3 is the handled list that CopyProductH returns to.
                model.CurrentProductState = 3;
                model = _service.GetInfoByCondition(model, model.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View("HandledProductList", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }
    }
}
