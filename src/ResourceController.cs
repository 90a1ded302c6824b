/*
 * Manages HotResources records: listing and filtering them, adding and editing them through full
 * pages or through ajax endpoints that answer "true" or "false", toggling their valid state and
 * deleting them. It also shows which products use a resource, quotas per channel and per month,
 * supplier autocomplete, a name-uniqueness hint and an operation history. Reads and writes go
 * through ResourceService, and several lookups pass the physical path of the dictionary XML to it.
 * InitData must run before any view that reads ViewData["ResourcesType"] or
 * ViewData["CurrencyType"].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;

namespace Vacation.Controllers
{
    public class ResourceController : BaseController
    {
        /// <summary>
        /// Created in the constructor and shared by all actions of one controller instance.
        /// </summary>
        private ResourceService _service = null;

        public ResourceController() {
            _service = new ResourceService();
        }

        #region 页面查询

        public ActionResult SearchResources(ResourceQModel qModel)
        { 
            InitData();
            // Results come from the incoming criteria, and those criteria are carried back so the
            // form keeps the user's filter.
            ResourceQModel model = new ResourceQModel() {HotResources=qModel.HotResources, HotResourcesList = _service.QueryResources(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml")) };
            // The non-fixed default is set after the query, so on a first visit it only preselects
            // the filter in the view; the query itself ran without HotResources criteria.
            if (qModel.HotResources == null) model.HotResources=new HotResourcesModel { IsFixed = (int)YesOrNo.No};//默认查询非固定产品
            if (Request.IsAjaxRequest()) return PartialView("ResourceList",model);
            else return View("Resource",model);
        }

        /// <summary>
        /// 刷新后不查询数据
        /// </summary>
        /// <returns></returns>
        public ActionResult RefreshSearch() {
            // Unlike SearchResources, the non-fixed default is set before querying, so the result
            // list is already filtered by it and any earlier criteria are dropped.
            ResourceQModel model = new ResourceQModel() { HotResources = new HotResourcesModel { IsFixed = (int)YesOrNo.No } };//默认查询非固定产品
            model.HotResourcesList = _service.QueryResources(model, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            InitData();
            if (Request.IsAjaxRequest()) return PartialView("ResourceList", model);
            else return View("Resource", model);
        }

        #endregion 页面查询

        /// <summary>
        ///添加成功跳转到查询列表 
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult AddResource(ResourceQModel qModel)
        {
            // The creator comes from the logged-in user, not from the posted form.
            qModel.HotResources.CreateBy = GlobalContext.Current.UserInfo.LoginId;
            try
            {
                // Blank Deposit, ChildrenPrice and OldManPrice become 0 before saving;
                // ReservePrice is passed as posted.
                if (!qModel.HotResources.Deposit.HasValue) qModel.HotResources.Deposit = 0;
                if (!qModel.HotResources.ChildrenPrice.HasValue) qModel.HotResources.ChildrenPrice = 0;
                if (!qModel.HotResources.OldManPrice.HasValue) qModel.HotResources.OldManPrice = 0;

                _service.AddResources(qModel.HotResources);
                ViewData["Message"] = "添加成功。";
                // Success and failure both end on the search list, so a failure shows only in the
                // log.
                return RedirectToAction("SearchResources");
            }
            catch (Exception e)
            {
                e.WriteLog(e.Message, BELTETRA.Core.Tools.LogMessageType.Error);
                return RedirectToAction("SearchResources");
            }
        }
        /// <summary>
        /// 查询指定资源
        /// </summary>
        /// <param name="Rescode"></param>
        /// <returns></returns>
        public ActionResult ModifyResource(string Rescode)
        {
            InitData();
            // An empty code opens the blank Add form; a code opens the Edit form for that
            // resource.
            if (!Rescode.IsNullOrEmpty())
            {
                ResourceQModel qmodel = new ResourceQModel()
                {
                    HotResources =_service.GetHotResourcesByCode(new HotResourcesModel() { ResourcesCode = Rescode }, Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                // The list is queried with the loaded resource as criteria, so the edit page also
                // shows the matching resources.
                qmodel.HotResourcesList = _service.QueryResources(qmodel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // A code with no record leaves HotResources null and skips the rounding, and Edit
                // is still returned.
                if (qmodel.HotResources != null)
                {
                    // Money and rate fields are rounded to two places for display, and null
                    // nullable prices show as 0 instead of blank.
                    qmodel.HotResources.ChildrenPrice = Rmb.ToRound(qmodel.HotResources.ChildrenPrice.HasValue ? qmodel.HotResources.ChildrenPrice.Value : 0,2);
                    qmodel.HotResources.ReservePrice = Rmb.ToRound(qmodel.HotResources.ReservePrice,2);
                    qmodel.HotResources.Deposit = Rmb.ToRound(qmodel.HotResources.Deposit.HasValue ? qmodel.HotResources.Deposit.Value : 0,2);
                    qmodel.HotResources.OldManPrice = Rmb.ToRound(qmodel.HotResources.OldManPrice.HasValue ? qmodel.HotResources.OldManPrice.Value : 0,2);
                    qmodel.HotResources.Exchange_rate = Rmb.ToRound(qmodel.HotResources.Exchange_rate,2);
                }
                return View("Edit", qmodel);
            }
            else
            {
                return View("Add");
            }
        }

        /// <summary>
        /// 删除资源
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Delete(int id)
        {
            try
            {
                _service.DeleteResource(id);
                return RedirectToAction("SearchResources");
            }
            catch (Exception e) {
                e.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
        /// <summary>
        /// 因为此方法有更新操作，所以不能用ajax方式实现
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SaveResource(ResourceQModel qModel)
        {
            try
            {
                // Applies the same blank-to-zero defaults as AddResource, so the update always
                // gets values for these three prices.
                if (!qModel.HotResources.Deposit.HasValue) qModel.HotResources.Deposit = 0;
                if (!qModel.HotResources.ChildrenPrice.HasValue) qModel.HotResources.ChildrenPrice = 0;
                if (!qModel.HotResources.OldManPrice.HasValue) qModel.HotResources.OldManPrice = 0;

                _service.UpdateResource(qModel.HotResources);
                return RedirectToAction("SearchResources");
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return RedirectToAction("SearchResources");
            }
        }

        /// <summary>
        /// 修改资源的启用，禁用状态
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isValid"></param>
        /// <returns></returns>
        public ActionResult UpdateIsAvlid(int id, int isValid)
        {
            try
            {
                _service.ModifyResourceValid(id, isValid);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return RedirectToAction("SearchResources");
            }
            // A successful toggle goes to RefreshSearch, which reloads the default non-fixed list;
            // a failure goes to SearchResources instead.
            return RedirectToAction("RefreshSearch");
        }

    #region 资源关联销售产品

        /// <summary>
        /// 根据资源编码查询产品名称,返回使用资源的产品数据信息
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public ActionResult SearchRelationProduct(HotInformationQModel qmodel)
        {
            // Page size is fixed at 10, and the page number comes from the posted paging settings.
            HotInformationQModel model = new HotInformationQModel() { ResourcesCode = qmodel.ResourcesCode, InfoList = _service.SearchRelationProduct(qmodel, qmodel.PagedSetting.PagedIndex, 10, Server.MapPath("~/XMLDocument/Dictionary.xml")) };
            return View("RelationProduct", model);
        }

        /// <summary>
        /// 查询每个产品使用资源的详细信息
        /// </summary>
        ///   <remarks>非独立出site版后请暂时不要删除此部分代码</remarks>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public ActionResult SearchQuota(HotQuotaQModel qmodel)
        {
            HotQuotaQModel model = new HotQuotaQModel() { InformationCode = qmodel.InformationCode, ResourcesCode = qmodel.ResourcesCode, ChannelsModels = _service.SearchProductRelationResourcesChannel(qmodel) };
            return View("RelationQuota", model);
        }

        /// <summary>
        /// 按照所有渠道查询资源的配额信息
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public ActionResult SearchChannelQuota(HotQuotaQModel qmodel)
        {
            HotQuotaQModel model = new HotQuotaQModel() { InformationCode = qmodel.InformationCode, ResourcesCode = qmodel.ResourcesCode, ChannelsCode = qmodel.ChannelsCode, QuotaMonths = _service.GetProductRelationResourceQuotaMonths(qmodel) };
            return View("TabRelationQuotaList", model);
        }

        /// <summary>
        /// 根据选中的产品查询按“月”排序的配额信息
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public ActionResult SearchProductRelationResourcesQuotaDetailByMonth(HotQuotaQModel qmodel)
        {
            HotQuotaQModel model = new HotQuotaQModel() { InformationCode = qmodel.InformationCode, ResourcesCode = qmodel.ResourcesCode, QuotaModels = _service.SearchProductRelationResourcesQuotaDetailByMonth(qmodel) ,ProductModel= _service.GetProductBaseInfoByCode(new HotInformationModel() { InformationCode= qmodel.InformationCode})};
            // Each quota day is checked for a team group, with one service call per day.
            if (model.QuotaModels.Count() > 0)
            {
                foreach (var item in model.QuotaModels)
                {
                    // The team group code is the information code, an underscore, and the quota
                    // day as two-digit year, month and day.
                    var team = _service.GetTeamGroupByCode(qmodel.InformationCode + "_" + item.Dates.ToString("yyMMdd"));
                    // A day is marked as a team only when the product's State is 5 or 6 and a team
                    // number exists for that day's code; otherwise it is false.
                    item.IsTeam = ((model.ProductModel.State == 5 || model.ProductModel.State == 6) && !team.TramNum.IsNullOrEmpty()) ? true : false;
                }
            }
            return View("RelationQuotaList", model);
        }

        /// <summary>
        /// 查询一天中本产品关联产品的资源列表信息
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult SearchResourceByQuota(ResourceQModel formValues)
        {
            // The resource and quota codes are carried back, so the detail view knows which
            // resource and quota it lists.
            ResourceQModel model = new ResourceQModel() { ResourcesCode = formValues.ResourcesCode, QuotaCode = formValues.QuotaCode, QuotaResourcesList = _service.SearchResourceByQuota(formValues, Server.MapPath("~/XMLDocument/Dictionary.xml")) };
            return View("RelationQuotaResourcesDetail", model);
        }
        
        /// <summary>
        /// 初始化添加供应商关联资源信息列表
        /// </summary>
        /// <param name="supplierCode">供应商id</param>
        /// <returns></returns>
        public ActionResult AddSupplierResources(string supplierCode)
        {
            InitData();
            // Prefills the form with the supplier code and shows the supplier's name, looked up by
            // that code.
            ResourceQModel qmodel = new ResourceQModel
            {
                HotResources=new HotResourcesModel { Supplier=supplierCode},
                SupplierName = new CrmSupplierService().GetModelByCode(supplierCode).SupplierName
            };
            return View("AjaxAddSupplierResources", qmodel);
        }

        /// <summary>
        /// 添加资源,返回true 或者 false
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public string AddSupplierRelationResources(ResourceQModel qmodel)
        {
            // Ajax counterpart of AddResource, with the same creator and zero defaults, but it
            // answers the text "true" or "false" instead of redirecting.
            qmodel.HotResources.CreateBy = GlobalContext.Current.UserInfo.LoginId;
            try
            {
                if (!qmodel.HotResources.Deposit.HasValue) qmodel.HotResources.Deposit = 0;
                if (!qmodel.HotResources.ChildrenPrice.HasValue) qmodel.HotResources.ChildrenPrice = 0;
                if (!qmodel.HotResources.OldManPrice.HasValue) qmodel.HotResources.OldManPrice = 0;

                _service.AddResources(qmodel.HotResources);
                return "true";
            }
            catch (Exception e)
            {
                e.WriteLog(e.Message, BELTETRA.Core.Tools.LogMessageType.Error);
                return "false";
            }
        }

        /// <summary>
        /// 修改供应商关联资源信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActionResult UpdateSupplierResources(string code)
        {
            InitData();
            ResourceQModel qmodel = new ResourceQModel(){ HotResources = _service.GetHotResourcesByCode(new HotResourcesModel() { ResourcesCode = code }, Server.MapPath("~/XMLDocument/Dictionary.xml"))};
            // The supplier name is looked up from the resource's own Supplier code.
            qmodel.SupplierName = new CrmSupplierService().GetModelByCode(qmodel.HotResources.Supplier).SupplierName;
            return View("AjaxUpdateSupplierResources", qmodel);
        }

        /// <summary>
        /// 保存修改后的资源信息
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public string SaveSupplierRelationResources(ResourceQModel qmodel)
        {
            try
            {
                // Unlike SaveResource, the nullable prices go to UpdateResource as posted, without
                // zero defaults.
                _service.UpdateResource(qmodel.HotResources);
                return "true";
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return "false";
            }
        }

        /// <summary>
        /// 改变资源的状态
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isAvlid">isvalid的状态，2是启用，3是禁用</param>
        /// <returns></returns>
        public string EditSupplierResourcesState(int id, int isAvlid)
        {
            try
            {
                // Makes the same service call as UpdateIsAvlid but reports the outcome as text for
                // ajax callers.
                _service.ModifyResourceValid(id, isAvlid);
                return "true";
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return "false";
            }
        }

        /// <summary>
        /// 供应商搜索自动完成方法
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        public ActionResult AutoComplete(string q)
        {
            // A null term is queried as an empty string; any other term is trimmed before the
            // lookup.
            var items = _service.GetSupplierList((q ?? string.Empty).Trim());
            int num = 0;
            // One slot per supplier; each becomes "name|code" with the name trimmed.
            string[] listRow = new string[items.Count];
            IList<LabelValueBean> lv = new List<LabelValueBean>();
            if (q != null)
            {
                q = q.ToUpper();
                foreach (var row in items)
                {
                    listRow[num] = row.SupplierName.Trim() + "|" + row.SupplierCode;
                    num++;
                    lv.Add(new LabelValueBean(row.SupplierName.Trim(), row.SupplierCode.ToString()));
                }
            }
            else
            {
                foreach (var row in items)
                {
                    listRow[num] = row.SupplierName.Trim() + "|" + row.SupplierCode;
                    num++;
                    lv.Add(new LabelValueBean(row.SupplierName.Trim(), row.SupplierCode.ToString()));
                }
            }
            // Returns plain text with one supplier per line, so two suppliers give "A|1\nB|2" and
            // no matches give an empty body.
            return Content(string.Join("\n", listRow));
        }

        /// <summary>
        /// 产品模块验证资源名称的唯一性验证只是提示问题，不阻止添加功能
        /// </summary>
        /// <returns></returns>
        public ActionResult CheckResourcesName()
        {
            try
            {
                // A missing resName query value makes this line throw, which the catch logs and
                // rethrows.
                string resName = Request.QueryString["resName"].ToString();
                // The answer is "Y" by default, including for an empty name, and "N" only when
                // CheckResourcesNameIsExists returns false.
                string result = "Y";
                if (!resName.IsNullOrEmpty())
                {
                    if (!_service.CheckResourcesNameIsExists(resName.Trim()))
                    {
                        result = "N";
                    }
                }
                return Content(result);
            }
            catch (Exception ex)
            {
                // Logs through ErrHandler and rethrows, so the caller gets an error response
                // instead of a Y/N answer.
                ErrHandler.WriteError(ex.Message);
                throw ex;
            }
        }

    #endregion

    #region 操作记录

        public ActionResult SearchOperateHistorys(HotInformationOperateHistoryQModel formValues)
        {
            // The information code and type are copied back, so the view has them next to the
            // history results.
            HotInformationOperateHistoryQModel model = new HotInformationOperateHistoryQModel() { InformationCode = formValues.InformationCode, Type = formValues.Type, OperateHistoryModels = _service.SearchOperateHistorys(formValues, Server.MapPath("~/XMLDocument/Dictionary.xml")) };
            return View(model);
        }

    #endregion
        /// <summary>
        /// Loads the resource type and currency option lists into ViewData for the list, add and
        /// edit views.
        /// </summary>
        private void InitData()
        {
            ViewData["ResourcesType"] =Dictionary.FindDictionary("ResourcesType");//供应商资源类型
            ViewData["CurrencyType"] = Dictionary.FindDictionary("ResourcesCurrencyType");//资源对应币种
        }
    }
}
