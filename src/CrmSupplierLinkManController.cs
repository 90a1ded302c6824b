/*
 * Manages supplier contact persons through MVC actions: a list page, add and edit forms in
 * full-page and Ajax variants, and the save actions behind them. Form actions call InitData first
 * so the view finds the LinkManType dropdown in ViewData, then load or build a model through the
 * shared _service. Successful saves write an operation-history entry keyed by a supplier code.
 * Ajax saves answer with the text "true" or "false", while the full-page Update re-renders the
 * list page with a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;
using System.IO;

namespace Vacation.Controllers
{
    public class CrmSupplierLinkManController : BaseController
    {
        #region 变量
        private readonly CrmSupplierLinkManService _service;
        #endregion

        #region 构造器

        public CrmSupplierLinkManController()
        {
         
            // Path resolves through HttpContext.Current, so the controller can only be constructed
            // while a request is being served.
            _service = new CrmSupplierLinkManService(Path);
        }
        #endregion


        #region 方法

        /// <summary>
        /// Appends one history record for the given code with the remark text; Pstate and Type are
        /// fixed at 0 and 3 for every entry written here.
        /// </summary>
        private void WriteLog(string code, string remark)
        {
            var historyService =
                new HotInformationOperateHistoryService();
            var hotInformationOperateHistoryModel =
                new HotInformationOperateHistoryModel();
            hotInformationOperateHistoryModel.InformationCode = code;
            hotInformationOperateHistoryModel.Pstate = 0;
            hotInformationOperateHistoryModel.Type = 3;
            hotInformationOperateHistoryModel.Remarks = remark; //操作记录
            historyService.AddOperateHistory(hotInformationOperateHistoryModel);
        }

        /// <summary>
        /// Looks the supplier up by code through a new CrmSupplierService and returns only its
        /// SupplierName.
        /// </summary>
        private string GetSupplierName(string code)
        {
            CrmSupplierService supplierService = new CrmSupplierService();
            return supplierService.GetModelByCode(code).SupplierName;
        }

        #endregion


        #region 属性
        /// <summary>
        /// Maps the site-relative dictionary XML to a physical file path on each read, using the
        /// current request's server object.
        /// </summary>
        private static string Path
        {
      
            get
            {
                return System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml");
            }
        }
        /// <summary>
        /// The signed-in employee's id.
        /// </summary>
        private static Guid EmployeeId
        {
            get
            { 
                return GlobalContext.Current.UserInfo.EmployeeId;
            }
        }
        #endregion

        /// <summary>
        /// Renders the first page of contacts, ten rows, with an empty supplier code passed as the
        /// filter. Update also returns through this action, so a message it placed in ViewData
        /// reaches the same view.
        /// </summary>
        public ActionResult SupplierLinkMan()
        {
            InitData();
            var model = new CrmSupplierLinkManQModel()
            {
                SupplierLinkManList = _service.GetLinkManBySupplierCode("", 1, 10)
            };
            return View("SupplierLinkMan", model);
        }

        #region 初始化下拉列表

        private void InitData()
        {
            // The dictionary file is read again on each call; its LinkManType node supplies the
            // contact type options.
            var dictionary = new XMLTools(Path);
            IList<SysDictionary> typeList = dictionary.GetDictionaryList("LinkManType");

            // When no type is chosen, the form posts the placeholder's value "0"; the placeholder
            // starts selected so a new form shows it.
            List<SelectListItem> typeSelect = new List<SelectListItem>() { new SelectListItem() { Selected = true, Text = "-- 请选择 --", Value = "0" } };
            typeSelect.AddRange(typeList.Select(temp => new SelectListItem { Text = temp.Value, Value = temp.Key }));
            ViewData["LinkManType"] = typeSelect;
        }

        #endregion
        /// <summary>
        /// 初始化 添加联系人
        /// </summary>
        /// <param name="supplierCode"></param>
        /// <returns></returns>
        public ActionResult InitAddSupplierLinkMan(string supplierCode)
        {
            // The new contact carries only the supplier code, so the add form opens already tied
            // to that supplier.
            InitData();
            var model = new CrmSupplierLinkManQModel() {
                SupplierLinkMan = new CrmSupplierLinkManModel()
                {
                    SupplierCode = supplierCode
                } };
            return View("AddSupplierLinkMan",model);
        }

        /// <summary>
        /// 初始化 添加联系人
        /// </summary>
        /// <param name="supplierCode"></param>
        /// <returns></returns>
        public ActionResult InitAjaxAddSupplierLinkMan(string supplierCode)
        {
          
            InitData();
            var model = new CrmSupplierLinkManQModel()
            {
                SupplierLinkMan = new CrmSupplierLinkManModel()
                {
                    SupplierCode = supplierCode
                }
            };
            return View("AjaxAddSupplierLinkMan", model);
        }

        /// <summary>
        /// 添加联系人
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public string AddSupplierLinkMan(CrmSupplierLinkManQModel model)
        {

            // CreateBy comes from the signed-in employee, not from posted data.
            model.SupplierLinkMan.CreateBy = EmployeeId;
            try
            {
                // IsAvlid is forced to 0 on every insert, whatever the form posted.
                model.SupplierLinkMan.IsAvlid = 0;

                _service.AddCrmSupplierLinkMan(model.SupplierLinkMan);
                // The history entry is keyed by the contact's supplier code, not by a contact
                // code.
                WriteLog(model.SupplierLinkMan.SupplierCode,
                string.Format("{0}添加了一名联系人。",
                GlobalContext.Current.UserInfo.Name));
                // The caller gets plain text: "true" after both the insert and the log write
                // succeed, "false" if either throws.
                return "true";
            }
            catch (Exception ex)
            {

                // The exception is logged and swallowed, so the client only sees "false".
                ex.WriteLog();
                return "false";
            }


        }

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult QueryList(CrmSupplierLinkManQModel model)
        {


            // Page and size are fixed at 1 and 10; model.SupplierLinkMan carries the filter
            // fields.
            model.SupplierLinkManList = _service.QueryList(model.SupplierLinkMan, 1, 10);
            return View("SupplierLinkManList", model);
        }

        /// <summary>
        /// 初始化更新
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActionResult Edite(string code)
        {
            InitData();
            var supplierLinkManModel =_service.GetModelByCode(code);

            return View("Update",supplierLinkManModel);
        }

        /// <summary>
        /// 跳转打开更新窗口
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActionResult AjaxEdite(string code)
        {
            InitData();
            var supplierLinkManModel = _service.GetModelByCode(code);
            // The cast yields the list InitData just stored; the loop below moves the selection
            // from the placeholder to the contact's current type.
            var list = ViewData["LinkManType"] as List<SelectListItem>;
            if (list != null)
            {
                foreach (var selectListItem in list)
                {
                    // Item values are dictionary keys as strings, so LinkManType is compared in
                    // its ToString form. Example: with items 0 (placeholder), 1, 2 and LinkManType
                    // 2, items 0 and 1 are unselected and 2 is selected, then the loop stops; if
                    // nothing matches, every item ends unselected.
                    if (selectListItem.Value == supplierLinkManModel.LinkManType.ToString())
                    {
                        selectListItem.Selected = true;
                        break;
                    }
                    selectListItem.Selected = false;
                }
            }
            ViewData["LinkManType"] = list;
            return View("AjaxUpdate", supplierLinkManModel);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult Update(CrmSupplierLinkManModel model)
        {
            try
            {
                var supplierLinkManModel =
                    _service.GetModelByCode(model.SupplierLinkManCode);
                _service.UpdateLinkMan(model);
                ViewData["message"] = "修改成功。";
                WriteLog(model.SupplierCode,
                    string.Format("{0}更新了一名联系人。",
                        GlobalContext.Current.UserInfo.Name));
                // Both outcomes fall back to the list action, which runs InitData again and shows
                // the message set just before.
                return SupplierLinkMan();
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                ViewData["message"] = "修改失败，请联系管理员。";
                return SupplierLinkMan();
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public string AjaxUpdate(CrmSupplierLinkManModel model)
        {
            try
            { 
                  // The stored record is read before the update, and its supplier code, not the
                  // posted one, keys the history entry.
                  var supplierLinkManModel =
                      _service.GetModelByCode(model.SupplierLinkManCode);
                _service.UpdateLinkMan(model);
                WriteLog(supplierLinkManModel.SupplierCode,
                    string.Format("{0}更新了一名联系人。",
                        GlobalContext.Current.UserInfo.Name));
                return "true";

            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return "false";
            }
        }
    }
}
