/*
 * Maintains merge products through MergeProductService: search, add and edit forms, save, and a
 * validity toggle. The search step builds a new view model holding only the posted HotMergeProduct
 * criteria, while the service receives the whole posted query model and the dictionary XML path.
 * Save and the validity toggle both redirect back to the search action. Every action that calls
 * the service catches exceptions, logs them and redirects to the Error action of the Error
 * controller instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.Biz.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using System.Web.Mvc;
using BELTETRA.NewModels.Model;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Core.Tools;

namespace Vacation.Controllers
{
    /// <summary>
    /// 打包对象管理
    /// </summary>
    public class MergeProductController : BaseController
    {
       /// <summary>
       /// Set once per controller instance in the constructor and shared by all actions.
       /// </summary>
       private MergeProductService mergeProductService = null;

       public MergeProductController()
        {
            mergeProductService = new MergeProductService();
        }

        public ActionResult SearchMergeProduct(HotMergeProductQModel qmodel)
        {    
            try
            {
                string xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
                // Only the criteria are copied into the view model, so the view does not get the
                // posted paging settings, though the service does through qmodel.
                HotMergeProductQModel model = new HotMergeProductQModel
                                               {
                                                   HotMergeProduct = qmodel.HotMergeProduct                          
                                               };
                model.HotMergeProductList = mergeProductService.SearchMergeProduct(qmodel, xmlPath);

                // Ajax requests get the list partial so the page can refresh just the results.
                if (Request.IsAjaxRequest())
                    return View("MergeProductList", model);
                else
                    return View("MergeProduct", model);

            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 添加打包产品
        /// </summary>
        /// <returns></returns>
        public ActionResult AddMergeProduct()
        {
            return View("Add");
        }

        /// <summary>
        /// 编辑打包产品
        /// </summary>
        /// <returns></returns>
        public ActionResult EditMergeProduct(string ProCode)
        {

            try
            {
                // The lookup is by product code. The Edit view receives whatever model the service
                // returns for that code.
                HotMergeProductModel model = mergeProductService.GetMergeProductByProCode(ProCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));

                return View("Edit", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return RedirectToAction("Error", "Error");
            }        
        }

        /// <summary>
        /// 保存打包产品
        /// </summary>
        /// <returns></returns>
        [ValidateInput(false)]
        public ActionResult SaveMergeProduct(HotMergeProductModel model)
        {
            try
            {
                // The product code decides between insert and update. A blank code, such as a new
                // form posted from Add, creates a product, and any other code, for example one
                // loaded by EditMergeProduct, updates that product.
                if (model.MergeProCode.IsNullOrEmpty())
                    this.mergeProductService.AddMergeProduct(model);
                else
                    this.mergeProductService.UpdateMergeProduct(model);

                // The redirect carries no route values, so the search runs without the criteria
                // used before the save.
                return RedirectToAction("SearchMergeProduct");
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 修改打包产品有效性
        /// </summary>
        /// <returns></returns>
        public ActionResult UpdateIsAvlid(long id, int isValid)
        {
            try
            {
                // The id and isValid are passed to the service unchanged.
                mergeProductService.ModifyMergeProductValid(id, isValid);
                return RedirectToAction("SearchMergeProduct");
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return RedirectToAction("Error", "Error");
            }
          
        }

    }
}
