/*
 * Financial pages for incoming payments: a searchable payment list, the per-order breakdown of one
 * payment, and confirming that a payment has been received. Views are addressed by full path under
 * CurrentPageUrl. PayInManageService supplies the data and InsuranceManageService records the
 * confirmation.
 */
using System.Web.Mvc;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core;
using BELTETRA.Model.System;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.Biz.Vacation.FinancialManager.MangerService;
using BELTETRA.Biz.Vacation.ManagerService;

namespace Vacation.Controllers.Financial
{
    public class SinglePaymentController : BaseController
    {
        #region 变量
        private const string CurrentPageUrl = "/Views/Financial/SinglePayment/";
        private PayInManageService _service = null;
        private InsuranceManageService _insuranceManageService;

        #endregion

        #region 构造器

        public SinglePaymentController()
        {
            _service = new PayInManageService();
            _insuranceManageService = new InsuranceManageService();
        }

        #endregion

        #region 方法

        /// <summary>
        /// The result model carries only the found list, not the posted filter. Ajax requests get
        /// just the list partial, other requests the full page.
        /// </summary>
        public ActionResult SearchPayIn(PayInQModel qModel)
        {
            InitData();
            PayInQModel model = new PayInQModel()
            {
                PayInList = _service.QueryPayIn(qModel,Server.MapPath("~/XMLDocument/Dictionary.xml"))
            };
            
            if (Request.IsAjaxRequest())
            {
                return PartialView(CurrentPageUrl + "PayInList.ascx", model); 
            }
            return View(CurrentPageUrl + "PayIn.aspx", model);
        }

        public ActionResult DetailPayIn(string payInCode)
        {
            PayInQModel model = new PayInQModel() {PayInCode = payInCode};
            // The lookup takes a model holding only the payment code.
            model.VtOrdersPayInList = _service.GetOrdersPayInListByPayInCode(model);
            return View(CurrentPageUrl + "DetailPayIn.aspx", model);
        }

        public ActionResult ConfirmDaozhang(string payInCode)
        {
            VtPayInModel payin = new VtPayInModel() { PayInCode = payInCode };
            // The received status is written first, then the detail is reloaded for the same code.
            _insuranceManageService.UpdateDaoZhangStatus(payin);

            PayInQModel model = new PayInQModel() { PayInCode = payInCode };
            model.VtOrdersPayInList = _service.GetOrdersPayInListByPayInCode(model);
            // PayInState is set to 1 on the view model directly rather than read back from
            // storage.
            model.PayInState = 1;
            return View(CurrentPageUrl + "DetailPayIn.aspx", model);
        }
        #endregion

        #region 下拉初始化数据

        /// <summary>
        /// Fills the ContributionsStatus options for the payment-state filter on the search page.
        /// </summary>
        private void InitData()
        {

            //收款状态
            ViewData["PayInStateType"] = Dictionary.FindDictionary("ContributionsStatus");

        }

        #endregion
    }

}
