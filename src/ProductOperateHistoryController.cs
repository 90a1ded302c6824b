/*
 * Lists the operation history of one information code. The submitted filter goes to
 * ProductManagementService, which uses Dictionary.xml to turn codes into display values. Any
 * failure is logged and the user is redirected to the Error controller.
 */
using BELTETRA.Biz.Vacation;
using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace Vacation.Controllers
{
    /// <summary>
    /// 特卖操作记录
    /// </summary>
    public class ProductOperateHistoryController : BaseController
    {
        /// <summary>
        /// The service is created once per controller instance.
        /// </summary>
        private ProductManagementService productManagementService = new ProductManagementService();
        public ActionResult SearchOperateHistorys(HotInformationOperateHistoryQModel formValues)
        {
            try
            {
                // InformationCode and Type are copied back into the view model, so the view shows
                // the filter that produced the rows.
                HotInformationOperateHistoryQModel qModel = new HotInformationOperateHistoryQModel()
                {
                    InformationCode = formValues.InformationCode,
                    Type = formValues.Type,
                    OperateHistoryModels = productManagementService.SearchOperateHistorys(formValues, Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                return View(qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return RedirectToAction("Error", "Error");
            }
        }
    }
}
