/*
 * Shows, edits and saves the TolQuota record tied to a product's InformationNum. ModifyTolQuota
 * and DetailTolQuota load the same record through HotTolQuotaService, each for its own view.
 * SaveTolQuota adds or updates the record and returns to the edit page. Every action logs any
 * exception and sends the browser to the Error action of the Error controller.
 */
using BELTETRA.Biz.Vacation;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Web.MVC.Controllers;
using System;
using System.Web.Mvc;

namespace Vacation.Controllers
{
    public class TolQuotaController : BaseController
    {
        private HotTolQuotaService tolQuotaService = new HotTolQuotaService();


        /// <summary>
        /// 修改TolQuota 
        /// </summary>
        /// <returns></returns>
        public ActionResult ModifyTolQuota(HotTolQuotaModel tolQuotaModel)
         {
            try
            {
                HotTolQuotaModel model = tolQuotaService.GetTolQuotaByInformationNum(tolQuotaModel);
                return View(model);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return RedirectToAction("Error", "Error");
            }
        }


        /// <summary>
        /// 详细TolQuota
        /// </summary>
        /// <returns></returns>
        public ActionResult DetailTolQuota(HotTolQuotaModel tolQuotaModel)
        {
            try
            {
                HotTolQuotaModel model = tolQuotaService.GetTolQuotaByInformationNum(tolQuotaModel);
                return View(model);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return RedirectToAction("Error", "Error");
            }
        }


        /// <summary>
        /// 提交
        /// </summary>
        /// <returns></returns>
        public ActionResult SaveTolQuota(HotTolQuotaModel tolQuotaModel)
        {
            try
            {
                // A record counts as new only when it has neither a code nor a positive id; for
                // example, an empty code with id 0 adds, while id 5 updates.
                if (string.IsNullOrEmpty(tolQuotaModel.TolQuotaCode) && tolQuotaModel.TolQuotaId < 1)
                    tolQuotaService.AddTolQuota(tolQuotaModel);
                else tolQuotaService.UpdateTolQuota(tolQuotaModel);

                // Redirecting with informationNum lets ModifyTolQuota bind the same product and
                // reload the saved record.
                return RedirectToAction("ModifyTolQuota", new { informationNum = tolQuotaModel.InformationNum });
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return RedirectToAction("Error", "Error");
            }
        }
    }
}
