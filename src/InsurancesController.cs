/*
 * Serves the insurance pages of the vacation back office: a search list, a per-team traveller
 * insurance view that is either read-only or editable, a refresh of that view filtered by
 * sub-product, and a save that returns to the search. Each search or detail action resolves the
 * dictionary XML path into xmlPath before calling InsuranceManageService. Drop-down data reaches
 * the views through ViewData, filled by InitData or InitInsuranceType before the view renders.
 * Failures inside the try blocks are logged and shown as the Error view.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;

namespace Vacation.Controllers
{
    /// <summary>
    /// 保险管理
    /// </summary>
    public class InsurancesController : BaseController
    {
        /// <summary>
        /// 服务层对象
        /// </summary>
        private InsuranceManageService _service = null;
        /// <summary>
        /// Assigned at the start of each search or detail action and passed to the service; it
        /// stays empty in SaveTravellerInsurance, which never sets it.
        /// </summary>
        private string xmlPath = "";

        public InsurancesController()
        {
            _service = new InsuranceManageService();
        }

        /// <summary>
        /// 保险查询
        /// </summary>
        /// <returns></returns>
        public ActionResult SearchInsurance(InsuranceQModel qModel)
        {
            xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            // InitData runs outside the try, so a failure while filling the drop-downs is not
            // logged here and propagates out of the action.
            InitData();
            try
            {
                qModel.TeamGroupList = _service.QueryInsurance(qModel, xmlPath);

                // Ajax calls get only the InsuranceList partial so the page can swap the results
                // in place; normal requests get the full Insurance page.
                if (Request.IsAjaxRequest()) return PartialView("InsuranceList", qModel);
                return View("Insurance", qModel);
            }
            catch (System.Exception ex)
            {
                ex.WriteLog();
                return View("Error");
            }

        }


        /// <summary>
        /// 查看详情
        /// </summary>
        /// <param name="PayoutState"></param>
        /// <param name="TeamNum"></param>
        /// <param name="TramState"></param>
        /// <returns></returns>
        public ActionResult DetailInsurance(int PayoutState, string TeamNum, int TramState)
        {
            string view = "DetailInsurance";
            xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            try
            {
                InitInsuranceType();
                // PayoutState 1 selects the editable view; any other value, including 0 or a
                // negative number, falls through to the read-only view.
                if (PayoutState == 1)//可编辑状态
                {
                    view = "EditInsurance";
                }
                else
                {
                    view = "DetailInsurance";
                }
                //游客保险信息
                InsuranceQModel qModel = new InsuranceQModel() { TramNum = TeamNum, TramState = TramState };
                // The first load passes no product code and -1 as the state, whereas SearchDetail
                // passes the model's SubjoinProductCode and TramState; the TramState given here is
                // only copied into the model for the view.
                qModel.TravellerInsuranceList = _service.QueryTravellerInsurances(TeamNum, xmlPath, null, -1);

                return View(view, qModel);
            }
            catch (System.Exception ex)
            {
                ex.WriteLog();
                return View("Error");
            }
        }
        /// <summary>
        /// 进行附加产品的切换
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SearchDetail(InsuranceQModel qModel)
        {
            string view = "DetailInsurance";
            xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            // The edit-or-view choice comes from the bound payoutState field rather than a
            // separate parameter, with the same rule as DetailInsurance: 1 means editable.
            int payoutState = qModel.payoutState;
            try
            {
                InitInsuranceType();
                if (payoutState == 1)//可编辑状态
                {
                    view = "EditInsurance";
                }
                else
                {
                    view = "DetailInsurance";
                }
                //游客保险信息
                qModel.TravellerInsuranceList = _service.QueryTravellerInsurances(qModel.TramNum, xmlPath, qModel.SubjoinProductCode, qModel.TramState);

                return View(view, qModel);
            }
            catch (System.Exception ex)
            {
                ex.WriteLog();
                return View("Error");
            }
        }

        /// <summary>
        /// 修改保险信息
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SaveTravellerInsurance(InsuranceQModel qModel)
        {
            try
            {
                // Count is read directly, so a null list raises and ends in the Error view; an
                // empty list skips the update but still redirects.
                if (qModel.TravellerInsuranceList.Count > 0)
                {
                    _service.UpdateTravellerInsurance(qModel);
                }

                // Redirects instead of rendering, so the search runs again with the posted model's
                // values as route values.
                return RedirectToAction("SearchInsurance", qModel);
            }
            catch (System.Exception ex)
            {
                ex.WriteLog();
                return View("Error");
            }
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        private void InitData()
        {
           //线路类型
            ViewData["LineClassList"] = Dictionary.FindDictionary("LineClass");
           //产品类型
            ViewData["ProductTypeList"] = Dictionary.FindDictionary("ProductType");
            //保险成团状态
            List<SelectListItem> TramStateList = new List<SelectListItem>() {
             new SelectListItem{ Text="已成团",Value="1",Selected=true},
             new SelectListItem{ Text="已出团",Value="2"}
            };
            ViewData["TramStateList"] = TramStateList;
        }

        /// <summary>
        /// 初始化保险类型列表
        /// </summary>
        private void InitInsuranceType()
        {
            // The placeholder with value "-1" always comes first, followed by one entry per
            // sub-product code and name from the service; with no sub-products the list holds only
            // the placeholder.
            List<SelectListItem> insList = new List<SelectListItem>();
            SelectListItem item = new SelectListItem();
            item.Value = "-1";
            item.Text = "--请选择--";
            insList.Add(item);

            IList<BELTETRA.NewModels.Model.Vacation.HotSubjoinProductModel> ProductList = _service.GetSubproductList();
            foreach (var product in ProductList)
            {
                item = new SelectListItem();
                item.Value = product.SubjoinProductCode;
                item.Text = product.SubjoinProductName;
                insList.Add(item);
            }
            ViewData["InitInsuranceType"] = insList;
        }
    }
}
