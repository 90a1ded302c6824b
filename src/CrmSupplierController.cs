/*
 * Serves the supplier management pages and their Ajax calls: listing and paging suppliers, name
 * lookups, adding, editing and toggling a supplier's status, and a detail page with linked
 * contacts, contracts, operation history and resources. Each action builds a CrmSupplierQModel
 * from CrmSupplierService and related services, then returns a view, JSON or a plain message
 * string. Each add, update or status change that goes through calls WriteLog, which records an
 * operation-history entry of type 3. SupplierInfo reads back entries of that same type for its
 * history list. The constructor fills ViewData with the supplier-type dropdown before any action
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Biz.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.Web.MVC.Controllers;

namespace Vacation.Controllers
{
    /// <summary>
    /// 供应商管理
    /// </summary>
    public class CrmSupplierController : BaseController
    {
        /// <summary>
        /// Created once per controller instance in the constructor; the detail sub-list and paging
        /// actions further down build their own CrmSupplierService instead.
        /// </summary>
        readonly CrmSupplierService _service = null;

        public CrmSupplierController()
        {
            _service = new CrmSupplierService();
            // InitData runs here, before the controller has its request context, which is why it
            // reaches the server through HttpContext.Current rather than the controller's Server
            // property.
            InitData();
        }

        public ActionResult QuerySupplierList(CrmSupplierQModel model)
        {
            // Always fetches page 1 with 10 rows, whatever page the form was on; SupplierPaging is
            // the action that uses the requested page.
            model.SupplierList = _service.QuerySupplierList(model.Supplier, 1, 10);
            return View("SupplierList", model);
        }



        /// <summary>
        /// 初始化搜索类型
        /// </summary>
        private void InitData()
        {
            // Reads the SupplierType entries from the dictionary XML each time a controller is
            // constructed. Each key/value pair becomes a dropdown item, with the value taken from
            // the key and the text from the value.
            XMLTools xmlTools = new XMLTools(System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml"));
            var supplierTypeDic = xmlTools.GetDictionaryList("SupplierType");
            List<SelectListItem> supplierTypeList = (from temp in supplierTypeDic
                                                   select new SelectListItem()
                                                   {
                                                       Value = temp.Key,
                                                       Text = temp.Value
                                                   }).ToList();
            ViewData["SupplierType"] = supplierTypeList;

        }

        /// <summary>
        ///供应商名称联想
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public ActionResult QuerySupplierNameList(string name)
        {
            // Uses the one-argument QuerySupplierList overload, which takes only the typed name,
            // for the name suggestions.
            return Json(_service.QuerySupplierList(name));
        }

        public ActionResult QuerySupplierDiv(string key)
        {
            return Json(_service.QuerySupplierDiv(key));
        }

        /// <summary>
        /// 初始化供应商管理首页
        /// </summary>
        /// <returns></returns>
        public ActionResult InitSupplier()
        {
            // The search form starts with an empty supplier, while the first list is filtered with
            // IsAvlid set to 4 and shows page 1 of 10 rows. AddSupplier and UpdareAvlid also fall
            // back to this action when they fail.
            CrmSupplierQModel model = new CrmSupplierQModel()
            {
                Supplier = new CrmSupplierModel(),
                SupplierList = _service.QuerySupplierList(new CrmSupplierModel() { IsAvlid = 4 }, 1, 10)
            };
            return View("Supplier", model);
        }

        public ActionResult SupplierPaging(CrmSupplierQModel model)
        {
            // Keeps the submitted search criteria and only swaps in the requested page index; the
            // page size stays fixed at 10.
            model.SupplierList = _service.QuerySupplierList(model.Supplier, model.PagedSetting.PagedIndex, 10);

            return View("SupplierList", model);
        }

        /// <summary>
        /// 添加供应商
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult AddSupplier(CrmSupplierQModel model)
        {
            // This runs outside the try block, so an exception here is not handled by the catch
            // below.
            model.Supplier.CreateBy = GlobalContext.Current.UserInfo.LoginId;
            string supplierCode = null;
            try
            {
                // Every new supplier is stored with IsAvlid 2, whatever the form sent.
                model.Supplier.IsAvlid = 2;
                // If the phone or fax field still holds the format hint text shown in the input
                // box, it is stored as null rather than as a number.
                if (model.Supplier.Phone == "输入格式：021-00000000")
                {
                    model.Supplier.Phone = null;
                }
                if (model.Supplier.Fax == "输入格式：021-00000000")
                {
                    model.Supplier.Fax = null;
                }
                supplierCode = _service.AddSupplier(model.Supplier);

                // The history entry is written after the insert so it can use the new supplier
                // code.
                WriteLog(supplierCode, string.Format("{0}添加了供应商。", GlobalContext.Current.UserInfo.Name)); 

                // On success the detail page opens with tab "0" selected, and the new code and a
                // success message are placed in ViewData.
                ViewData["code"] = supplierCode;
                ViewData["Message"] = "添加成功。"; 
                return SupplierInfo(supplierCode,"0");
            }
            catch (Exception ex)
            {
                ex.WriteLog(ex.Message);
                // On failure, the user goes back to the supplier home page with the error message;
                // a supplier already stored is reported as added, so it is not added again.
                ViewData["Message"] = supplierCode == null ? "添加失败。" : "添加成功。"; return InitSupplier();
            }
        }

        /// <summary>
        /// 修改供应商
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public string UpdateSupplier(CrmSupplierQModel model)
        {
            try
            {
                // Returns a plain message string instead of a view, so the caller shows the text
                // itself. The log entry is written only after the update returns without an
                // exception.
                _service.UpdateSupplier(model.Supplier);
                WriteLog(model.Supplier.SupplierCode, string.Format("{0}更新了供应商：{1}", GlobalContext.Current.UserInfo.Name, model.Supplier.SupplierName));
                return "修改成功。";
            }
            catch (Exception ex)
            {
                ex.WriteLog(ex.Message);
                return "修改失败。";
            }
        }

        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="code"></param>
        /// <param name="remark"></param>
        private void WriteLog(string code,string remark)
        {
            // Every entry is written with Type 3 and Pstate 0. SupplierInfo queries the history by
            // supplier code and Type 3, so entries made here show up on that supplier's detail
            // page.
            HotInformationOperateHistoryService ser = new HotInformationOperateHistoryService();
            HotInformationOperateHistoryModel model = new HotInformationOperateHistoryModel();
            model.InformationCode = code;
            model.Pstate = 0;
            model.Type = 3;
            model.Remarks = remark;
            ser.AddOperateHistory(model);

        }

        /// <summary>
        /// 修改状态
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public ActionResult UpdareAvlid(CrmSupplierQModel qmodel)
        {
            // The supplier is looked up by code first; an unknown code shows the failure message
            // on the home page, and nothing is changed or logged.
            var model = _service.GetModelByCode(qmodel.Supplier.SupplierCode);
            if (model == null)
            {
                ViewData["Message"] = "修改失败。"; return InitSupplier();
            }
            else
            {
                // Toggles from the submitted value, not the stored one: a submitted 0 becomes 1
                // and any other value becomes 0. The log text picks its word from the submitted
                // value too, so submitting 1 stores 0 and logs "有效".
                _service.UpdateAvlid(model.SupplierCode, qmodel.Supplier.IsAvlid == 0 ? 1 : 0);  
                WriteLog(qmodel.Supplier.SupplierCode, string.Format("{0}将供应商{1}设置为了{2}", GlobalContext.Current.UserInfo.Name, qmodel.Supplier.SupplierName, qmodel.Supplier.IsAvlid != 0 ? "有效" : "无效"));
                // IsAvlid is replaced by the search filter value SelIsAvlid before re-paging, so
                // the refreshed list uses the user's filter rather than the toggled status.
                qmodel.Supplier.IsAvlid = qmodel.Supplier.SelIsAvlid;
                return SupplierPaging(qmodel);
            }
        }

        /// <summary>
        /// 供应商名称是否存在
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string IsSupplierNameExists(string value)
        {
            // Answers with the lowercase text "true" or "false" rather than JSON.
            return _service.IsSupplierNameExists(value) ? "true" : "false";
        }

        /// <summary>
        /// 跳到添加页面
        /// </summary>
        /// <returns></returns>
        public ActionResult InitAddSupplier()
        {
            return View("AddSupplier", new CrmSupplierQModel());
        }

        /// <summary>
        /// 跳到修改页面
        /// </summary>
        /// <returns></returns>
        public ActionResult Edite(string code)
        {
            // The constructor has already called this; calling it again reloads the supplier-type
            // list into ViewData before the edit view is shown.
            InitData();
            CrmSupplierQModel model = new CrmSupplierQModel()
            {
                Supplier = _service.GetModelByCode(code)
            };
            return View("UpdateSupplier", model);

        }

        public ActionResult QuerySupplierName(string value)
        {
            return Json(_service.QuerySupplierName(value));
        }

        /// <summary>
        /// 详细
        /// </summary>
        /// <returns></returns>
        public ActionResult SupplierInfo(string code,string detailTab)
        {
            // The tab value is stored under the key "detailTabl", and the view must read it under
            // that exact name.
            ViewData["detailTabl"] = detailTab;
            CrmSupplierLinkManService linkManService = new CrmSupplierLinkManService(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            CommContractService conService = new CommContractService();
            HotInformationOperateHistoryService operateHistory = new HotInformationOperateHistoryService();
            ResourceService resService = new ResourceService();
            // Contacts, contracts and related resources each load only page 1 with 10 rows, while
            // the history is loaded without paging arguments. The paged actions below load further
            // pages.
            CrmSupplierQModel model = new CrmSupplierQModel()
            {
                Supplier = _service.GetModelByCode(code),
                LinkManList = linkManService.GetLinkManBySupplierCode(code, 1, 10),
                ContractList = conService.GetContractByDistributorsCode(code, 1, 10),//合同
                RecordList = operateHistory.SearchOperateHistorys(new HotInformationOperateHistoryQModel() { InformationCode = code, Type = 3 }, Server.MapPath("~/XMLDocument/Dictionary.xml")),
                RelationResourcesList = resService.SearchSupplierRelationResources(code, 1, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"))
            };
            return View("CrmSupplierInfo", model);
        }

        public ActionResult SupplierInfoContractList(string code)
        {
            CommContractService conService = new CommContractService();
            CrmSupplierQModel model = new CrmSupplierQModel()
            {
                ContractList = conService.GetContractByDistributorsCode(code, 1, 10)
            };

            // The supplier is not loaded here; only its code is set on an empty model, unlike the
            // resource list actions, which load the full supplier.
            model.Supplier = new CrmSupplierModel();
            model.Supplier.SupplierCode = code;

            return View("RelationContractList", model);
        }

        public ActionResult SupplierInfoResourcesList(string code)
        {            
            ResourceService resService = new ResourceService();
            CrmSupplierQModel model = new CrmSupplierQModel()
            {
                Supplier = new CrmSupplierService().GetModelByCode(code),
                RelationResourcesList = resService.SearchSupplierRelationResources(code, 1, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"))
            };
            return View("RelationResourcesList", model);
        }

        /// <summary>
        /// Loads the same data as SupplierInfoResourcesList but renders it with the
        /// SupplierResourcesList view.
        /// </summary>
        public ActionResult SupplierResourcesList(string code)
        {
            ResourceService resService = new ResourceService();
            CrmSupplierQModel model = new CrmSupplierQModel()
            {
                Supplier = new CrmSupplierService().GetModelByCode(code),
                RelationResourcesList = resService.SearchSupplierRelationResources(code, 1, 10, Server.MapPath("~/XMLDocument/Dictionary.xml"))
            };
            return View("SupplierResourcesList", model);
        }

        /// <summary>
        /// 相关产品
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        #region 相关产品
        public ActionResult SearchSupplierRelationResourcesPage(CrmSupplierQModel formValues)
        {
            // Reads the code from formValues.SupplierCode, not from formValues.Supplier, and takes
            // both page index and page size from the posted paging settings rather than a fixed
            // 10.
            CrmSupplierQModel model = new CrmSupplierQModel()
            {
                Supplier = new CrmSupplierService().GetModelByCode(formValues.SupplierCode),
                RelationResourcesList = new ResourceService().SearchSupplierRelationResources(formValues.SupplierCode, formValues.PagedSetting.PagedIndex, formValues.PagedSetting.PagedSize, Server.MapPath("~/XMLDocument/Dictionary.xml"))
            };
            return View("RelationResourcesList", model);
        }
        #endregion

        /// <summary>
        /// 关联人
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        #region 相关联系人
        public ActionResult GetLinkManBySupplierCodePage(CrmSupplierQModel formValues)
        {
            // Like the resource pager, takes the supplier code from formValues.SupplierCode and
            // the page index and size from the posted paging settings.
            CrmSupplierQModel model = new CrmSupplierQModel() { 
            Supplier = new CrmSupplierService().GetModelByCode(formValues.SupplierCode),
            LinkManList = new CrmSupplierLinkManService(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetLinkManBySupplierCode(formValues.SupplierCode, formValues.PagedSetting.PagedIndex, formValues.PagedSetting.PagedSize) };
            return View("RelationLinkManList", model);
        }
        #endregion


        /// <summary>
        /// 相关合同
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        #region 相关合同
        public ActionResult GetContractByDistributorsCodePage(CrmSupplierQModel formValues)
        {
            // Same pattern as the other pagers: the supplier code, page index and page size all
            // come from the posted form.
            CrmSupplierQModel model = new CrmSupplierQModel()
            {
                Supplier = new CrmSupplierService().GetModelByCode(formValues.SupplierCode),
                ContractList = new CommContractService().GetContractByDistributorsCode(formValues.SupplierCode, formValues.PagedSetting.PagedIndex, formValues.PagedSetting.PagedSize)
            };
            return View("RelationContractList", model);
        }
        #endregion
  }
}
