/*
 * Handles invoice search and save requests through one InvoiceManageService created per controller
 * instance. SearchInvoice fills the query model's FakturierungList using the dictionary XML path,
 * then renders either a list fragment or the full page. saveInvoice updates through the same
 * service and then redirects back to SearchInvoice.
 */
using System;
using System.Collections.Generic;
using BELTETRA.Biz.Vacation.FinancialManager.MangerService;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.NewModels.QModel.Vacation;
using System.Web.Mvc;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.QModel;


namespace Vacation.Controllers.Financial
{
    public class InvoiceController : BaseController
    {
        /// <summary>
        /// Folder prefix joined to both view file names below, so those views must live under this
        /// path.
        /// </summary>
        private const string CurrentPageUrl = "/Views/Financial/Invoice/";
        InvoiceManageService _service = null;
        private string xmlPath = "";
        public InvoiceController()
        {
            _service = new InvoiceManageService();
        }

        /// <summary>
        /// 发票查询
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SearchInvoice(InvoiceQModel qModel)
        {
            xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            try
            {
                qModel.FakturierungList = _service.QueryInvoice(qModel, xmlPath);
                // AJAX requests get only the list fragment, so the page can refresh its results in
                // place; ordinary requests get the full page with the same model.
                if (Request.IsAjaxRequest())
                    return PartialView(CurrentPageUrl + "InvoiceList.ascx", qModel);
                else
                    return View(CurrentPageUrl + "Invoice.aspx", qModel);
            }
            catch (Exception ex)
            {
                // Any failure in the query or view choice is logged and answered with the shared
                // Error view instead of being rethrown.
                ex.WriteLog(LogMessageType.FAIL);
                return View("Error");
            }
        }

        public ActionResult saveInvoice(InvoiceQModel qModel)
        {
            try
            {
                // When no invoice model was posted the update is skipped, but the redirect below
                // still happens.
                if (qModel.Fakturierungmodel != null)
                {
                    _service.UpdateFakturierung(qModel);
                }
                return RedirectToAction("SearchInvoice", new InsuranceQModel());
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.FAIL);
                return View("Error");
            }
        }
    }
}
