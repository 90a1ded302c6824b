/*
 * Serves the add, edit and list pages for IP sub-number records and handles their insert, update
 * and delete requests, all going through one CCIPSubNumberService created with the controller. The
 * page actions wrap a CCIPSubNumberModel in a CCIPSubNumberQModel for the views. The write actions
 * stamp the current login id onto the model, call the service and turn the outcome into a short
 * text message instead of letting exceptions escape.
 */
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Core;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Web.MVC.Controllers;


namespace Vacation.Controllers
{
    public class CCIPSubNumberController : BaseController
    {

        private readonly CCIPSubNumberService _service;
        public CCIPSubNumberController()
        {

            _service = new CCIPSubNumberService();
        }

        public ActionResult InitPage()
        {
            var qmodel = new CCIPSubNumberQModel();
            qmodel.CCIPSubNumberModel = new CCIPSubNumberModel();
            return View("ipsubnumberAdd", qmodel);
        }

        public ActionResult InitPageByCode(string code)
        {
            CCIPSubNumberModel ccinfo = new CCIPSubNumberModel();
            // int.Parse throws on a null or non-numeric code, so the request fails before the
            // service is called; only the id is set here, and the model that Get returns replaces
            // it.
            ccinfo.IPSubNumber_Id = int.Parse(code);
            var qmodel = new CCIPSubNumberQModel();
            qmodel.CCIPSubNumberModel = ccinfo;
            qmodel.CCIPSubNumberModel = _service.Get(qmodel.CCIPSubNumberModel);
            ViewData["EditModel"] = qmodel.CCIPSubNumberModel;
            ViewData["beta"] = "这是一个ViewData字符串";
            return View("ipsubnumberEdit", qmodel);
        }

        public string Insert(CCIPSubNumberQModel qmodel)
        {

            // Insert and Update take the user from GlobalContext rather than from the posted form.
            qmodel.CCIPSubNumberModel.CreatedBy = GlobalContext.Current.UserInfo.LoginId;
            try
            {
                _service.Insert(qmodel.CCIPSubNumberModel);
                return "添加成功。";
            }
            catch
            {
                return "添加失败";
            }
        }
        public string Update(CCIPSubNumberQModel qmodel)
        {

            qmodel.CCIPSubNumberModel.ModifiedBy = GlobalContext.Current.UserInfo.LoginId;
            try
            {
                _service.Update(qmodel.CCIPSubNumberModel);
                return "保存成功。";
            }
            catch
            {
                return "保存失败";
            }

        }
        public string Delete(CCIPSubNumberQModel qmodel)
        {
            try
            {
                _service.Delete(qmodel.CCIPSubNumberModel.IPSubNumber_Id);
                return "删除成功。";
            }
            catch
            {
                return "删除失败";
            }

        }
        public ActionResult GetPageList(CCIPSubNumberQModel qmodel)
        {

            // Page size is fixed at ten rows, and PagedSetting must be non-null or this line
            // throws.
            qmodel.CCIPSubNumberModelList = _service.GetPageList(qmodel.CCIPSubNumberModel, qmodel.PagedSetting.PagedIndex, 10);

            ViewData["list"] = _service.GetPageList(qmodel.CCIPSubNumberModel, qmodel.PagedSetting.PagedIndex, 10);
           

            // Ajax calls get only the list partial so the page can refresh it in place, while
            // plain requests get the full page.
            if (Request.IsAjaxRequest()) return PartialView("ipsubnumberList", qmodel);
            else  return View("ipsubnumber", qmodel);
        }
    }
  
}
