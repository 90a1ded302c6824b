/*
 * MVC controller for viewing and editing per-channel, per-day product inventory ("quota") records
 * and the resources attached to each one. Every action delegates to the single
 * HotQuotaManagerService held in a field. Actions build a fresh query model that copies only the
 * posted fields the view needs, add service lookups, and then render a named view, redirect, or
 * return a bare bool, "Y"/"N" string or service string to a script caller. Resource queries and
 * the dropdown builder both read the ~/XMLDocument/Dictionary.xml file by its physical path. The
 * team flag IsTeam is derived the same way in four actions, from the product state and the team
 * group stored under "productCode_yyMMdd".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz.Common;
using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;

namespace Vacation.Controllers
{
    /// <summary>
    /// The service field is created together with each controller instance, so all actions of one
    /// controller object share that one service object.
    /// </summary>
    public class QuotaController : BaseController
    {
        // GET: /Quota/
        HotQuotaManagerService hotQuotaManagerService = new HotQuotaManagerService();

        /// <summary>
        /// 单道库存修改
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult ModifyQuota(HotQuotaQModel formValues)
        {
            try
            {
                // Only InformationCode is carried over from the posted form and every other posted
                // field is dropped; the product header is looked up again by that code.
                HotQuotaQModel model = new HotQuotaQModel
                {
                    InformationCode = formValues.InformationCode,
                    ProductModel = hotQuotaManagerService.GetProductBaseInfoByCode(new HotInformationModel { InformationCode = formValues.InformationCode })
                };
                // No view name is given, so MVC resolves the view named after the action,
                // ModifyQuota.
                return View(model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 库存查看
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult QuotaDetails(HotQuotaQModel formValues)
        {
            try
            {
                // Same product lookup as ModifyQuota, but this action renders the read-only
                // "DetailQuota" view instead of one named after the action.
                HotQuotaQModel model = new HotQuotaQModel
                {
                    InformationCode = formValues.InformationCode,
                    ProductModel = hotQuotaManagerService.GetProductBaseInfoByCode(new HotInformationModel { InformationCode = formValues.InformationCode })
                };
                return View("DetailQuota", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 批量添加库存
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult AddQuotas(HotQuotaQModel formValues)
        {
            try
            {
                // Prepares the batch-add form with only the product code and the product header;
                // the filled-in form is later posted to SaveQuotas.
                HotQuotaQModel model = new HotQuotaQModel
                { InformationCode = formValues.InformationCode, ProductModel = hotQuotaManagerService.GetProductBaseInfoByCode(new HotInformationModel { InformationCode = formValues.InformationCode }) };
                return View(model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 库存新增验证资源
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public bool CheckQuotaResource(HotQuotaQModel qmodel)
        {
            // Only SelResources and Type are copied for the check; MVC writes a non-ActionResult
            // return value to the response as text, so a script caller receives "True" or "False".
            ResourceQModel model = new ResourceQModel
            {
                SelResources = qmodel.SelResources,
                Type = qmodel.Type
            };
            // There is no try/catch here, so a service exception reaches the caller as an error
            // response rather than the Error page.
            return hotQuotaManagerService.CheckQuotaResource(model);
        }

        /// <summary>
        /// 库存修改验证资源
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool CheckQuotaResourceById(HotQuotaModel model)
        {
            // The edit-time check passes the whole posted HotQuotaModel to the service, unlike the
            // add-time check, which builds a ResourceQModel.
            return hotQuotaManagerService.CheckQuotaResourceById(model);
        }

        /// <summary>
        /// 库存搜索
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult SearchQuotas(HotQuotaQModel formValues)
        {
            // GetInitData fills ViewData["DepartureType"] and runs outside the try, so an
            // exception while reading the dictionary file is not logged or redirected by the
            // handler below.
            GetInitData(); //跳转页面，查询条件下拉框处理
            try
            {
                // The full posted form goes to GetChannelsQuotaMonths, while the channel and
                // product headers are looked up by their codes alone.
                HotQuotaQModel model = new HotQuotaQModel
                {
                    InformationCode = formValues.InformationCode,
                    ChannelsCode = formValues.ChannelsCode,
                    QuotaMonths = hotQuotaManagerService.GetChannelsQuotaMonths(formValues),
                    ChannelsModel = hotQuotaManagerService.GetChannelByCode(new HotChannelsModel { ChannelsCode = formValues.ChannelsCode }),
                    ProductModel = hotQuotaManagerService.GetProductBaseInfoByCode(new HotInformationModel { InformationCode = formValues.InformationCode })
                };
                return View(model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 渠道下达产品月库存列表
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult SearchQuotasByMonth(HotQuotaQModel formValues)
        {
            try
            {
                // The month list comes from SearchQuotasByMonth with the full posted form; the
                // product header is loaded here because the loop below reads its State.
                HotQuotaQModel model = new HotQuotaQModel
                {
                    InformationCode = formValues.InformationCode,
                    ChannelsCode = formValues.ChannelsCode,
                    Month = formValues.Month,
                    QuotaModels = hotQuotaManagerService.SearchQuotasByMonth(formValues),
                    ProductModel = hotQuotaManagerService.GetProductBaseInfoByCode(new HotInformationModel { InformationCode = formValues.InformationCode })
                };
                // When the month has no quotas the per-day team lookups are skipped and the view
                // gets the empty list.
                if (model.QuotaModels.Count() > 0)
                {
                    TeamGroupModel tgModel;
                    foreach (HotQuotaModel m in model.QuotaModels)
                    {
                        // The team group key joins the product code, an underscore and the quota
                        // date formatted as two-digit year, month and day, for example "P01_"
                        // followed by six digits; one service call is made per listed quota.
                        tgModel = hotQuotaManagerService.GetTeamGroupByCode(model.InformationCode + "_" + m.Dates.ToString("yyMMdd"));
                        // IsTeam is true only when the product state is 5 or 6 and the team group
                        // has a non-empty TramNum; for example, state 4 gives false whatever
                        // TramNum holds, and state 6 with an empty TramNum also gives false.
                        m.IsTeam = (model.ProductModel.State == 5 || model.ProductModel.State == 6) && !string.IsNullOrEmpty(tgModel.TramNum);
                    }
                }
                // Renders the "QuotaList" view rather than one named after the action.
                return View("QuotaList", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog(); 
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 保存单道库存修改信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult SaveQuotaInfo(HotQuotaModel model)
        {
            try
            {
                // The product header is read by the quota's InformationNum, not InformationCode,
                // and is fetched before the update so its State is ready for the team check.
                HotInformationModel product = hotQuotaManagerService.GetProductBaseInfoByCode(new HotInformationModel { InformationCode = model.InformationNum });
                // The update must run before GetQuotaInfo so the re-read below returns the stored
                // values rather than echoing the posted ones.
                hotQuotaManagerService.UpdateQuota(model);
                // The model variable is replaced by the service result, so the key built on the
                // next line uses the stored InformationNum and Dates.
                model = hotQuotaManagerService.GetQuotaInfo(model);
                TeamGroupModel tgModel = hotQuotaManagerService.GetTeamGroupByCode(model.InformationNum + "_" + model.Dates.ToString("yyMMdd"));
                // Same team rule as the month list: product state 5 or 6 and a team group with a
                // non-empty TramNum.
                model.IsTeam = (product.State == 6 || product.State == 5) && !string.IsNullOrEmpty(tgModel.TramNum);
                // Renders the single-row "QuotaDetailInfo" view, the same view UpdateQuotaIsLock
                // returns.
                return View("QuotaDetailInfo", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 修改库存界面
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult ModifyQuotaInfo(HotQuotaModel model)
        {
            try
            {
                // Same steps as SaveQuotaInfo without the update, so the edit form opens with the
                // stored quota and its computed team flag.
                HotInformationModel product = hotQuotaManagerService.GetProductBaseInfoByCode(new HotInformationModel { InformationCode = model.InformationNum });
                model = hotQuotaManagerService.GetQuotaInfo(model);
                TeamGroupModel tgModel = hotQuotaManagerService.GetTeamGroupByCode(model.InformationNum + "_" + model.Dates.ToString("yyMMdd"));
                // IsTeam is recomputed here because GetQuotaInfo returns a fresh model that does
                // not carry the flag from the request.
                model.IsTeam = (product.State == 6 || product.State == 5) && !string.IsNullOrEmpty(tgModel.TramNum); 
                // The view is named explicitly, although it matches the action name.
                return View("ModifyQuotaInfo", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            } 
        }

        /// <summary>
        /// 保存批量添加库存信息
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult SaveQuotas(HotQuotaQModel formValues)
        {
            try
            {
                // The whole posted form, including its QuotaModel, is handed to AddBatchQuota; on
                // success the user is sent back to the SearchQuotas listing.
                hotQuotaManagerService.AddBatchQuota(formValues);
                // The channel comes from QuotaModel rather than the top-level ChannelsCode, so
                // QuotaModel must be posted or this throws before the redirect.
                return RedirectToAction("SearchQuotas", new { InformationCode = formValues.InformationCode, ChannelsCode = formValues.QuotaModel.ChannelsCode });
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 资源搜索(新增/修改)
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult SearchResources(ResourceQModel formValues)
        {
            // Returns the posted query unchanged as the model, with no service call; the resource
            // list itself is fetched by SearchResourcesList.
            return View(formValues);
        }

        /// <summary>
        /// Variant of SearchResources that renders the MSearchResources view; SaveQuotaResource
        /// redirects here after saving.
        /// </summary>
        public ActionResult MSearchResources(ResourceQModel formValues)
        {
            return View(formValues);
        }

        /// <summary>
        /// 查询资源库列表(新增/修改)
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult SearchResourcesList(ResourceQModel formValues)
        {
            try
            {
                // The resource-type dropdown comes from the "ResourcesType" node of the dictionary
                // file.
                ViewData["ResourcesType"] = GetSelectLists("ResourcesType");
                // Forces a page size of 5 whatever was posted; if binding leaves PagedSetting null
                // this line throws and the catch sends the user to the Error page.
                formValues.PagedSetting.PagedSize = 5;
                // The posted form, with its page size now set to 5, is what the service pages
                // over; the new model carries the filters back so the view can show them again.
                ResourceQModel model = new ResourceQModel
                {
                    HotResources = formValues.HotResources,
                    QuotaCode = formValues.QuotaCode,
                    SelResources = formValues.SelResources,
                    IsValid = formValues.IsValid,
                    IsFixed = formValues.IsFixed,
                    HotResourcesList = hotQuotaManagerService.GetPagedResourceList(formValues, Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                return View("ResourcesList", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// Identical to SearchResourcesList except that it renders the "MResourcesList" view.
        /// </summary>
        public ActionResult MSearchResourcesList(ResourceQModel formValues)
        {
            try
            {
                ViewData["ResourcesType"] = GetSelectLists("ResourcesType");
                formValues.PagedSetting.PagedSize = 5;
                ResourceQModel model = new ResourceQModel
                {
                    HotResources = formValues.HotResources,
                    QuotaCode = formValues.QuotaCode,
                    SelResources = formValues.SelResources,
                    IsValid = formValues.IsValid,
                    IsFixed = formValues.IsFixed,
                    HotResourcesList = hotQuotaManagerService.GetPagedResourceList(formValues, Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                return View("MResourcesList", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 查询已选信息
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult SearchQuotaResources(ResourceQModel formValues)
        {
            try
            {
                // Page size is fixed at 5, the same as the resource search lists.
                formValues.PagedSetting.PagedSize = 5;
                // A null or empty QuotaCode selects SearchAddQuotaResourceList; any other code
                // selects SearchQuotaResourceList for that quota. Both receive the dictionary file
                // path.
                ResourceQModel model = new ResourceQModel
                {
                    QuotaCode = formValues.QuotaCode,
                    SelResources = formValues.SelResources,
                    SelQuotaResources = string.IsNullOrEmpty(formValues.QuotaCode) ? hotQuotaManagerService.SearchAddQuotaResourceList(formValues, Server.MapPath("~/XMLDocument/Dictionary.xml")) : hotQuotaManagerService.SearchQuotaResourceList(formValues, Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                return View("QuotaResourcesList", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// Same as SearchQuotaResources but renders the "MQuotaResourcesList" view.
        /// </summary>
        public ActionResult MSearchQuotaResources(ResourceQModel formValues)
        {
            try
            {
                formValues.PagedSetting.PagedSize = 5;
                ResourceQModel model = new ResourceQModel
                {
                    QuotaCode = formValues.QuotaCode,
                    SelResources = formValues.SelResources,
                    SelQuotaResources = string.IsNullOrEmpty(formValues.QuotaCode) ? hotQuotaManagerService.SearchAddQuotaResourceList(formValues, Server.MapPath("~/XMLDocument/Dictionary.xml")) : hotQuotaManagerService.SearchQuotaResourceList(formValues, Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                return View("MQuotaResourcesList", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 删除单个已选资源
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public string DeleteQuotaResource(HotQuotaResourcesModel formValues)
        {
            // Returns "Y" only when the service reports a count above zero, and "N" for zero or a
            // negative count; exceptions are not caught here.
            string result = "N";
            if (hotQuotaManagerService.DeleteQuotaResource(formValues) > 0)
                result = "Y";
            return result;
        }

        /// <summary>
        /// 修改库存资源
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult SaveQuotaResource(HotQuotaQModel formValues) 
        {
            try
            {
                // After saving, the redirect passes quotacode as a route value; MVC model binding
                // matches names case-insensitively, so it fills ResourceQModel.QuotaCode.
                hotQuotaManagerService.SaveQuotaResources(formValues);
                return RedirectToAction("MSearchResources", new { quotacode = formValues.QuotaCode });
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 下达渠道产品库存总数搜索
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult SearchQuotasDetail(HotQuotaQModel formValues) 
        {
            try
            {
                // Unlike SearchQuotas, this skips GetInitData and the product lookup, so the
                // "TblDetailsQuota" view gets no DepartureType dropdown and no ProductModel.
                HotQuotaQModel model = new HotQuotaQModel
                {
                    InformationCode = formValues.InformationCode,
                    ChannelsCode = formValues.ChannelsCode,
                    QuotaMonths = hotQuotaManagerService.GetChannelsQuotaMonths(formValues),
                    ChannelsModel = hotQuotaManagerService.GetChannelByCode(new HotChannelsModel { ChannelsCode = formValues.ChannelsCode })
                };
                return View("TblDetailsQuota", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 库存月列表(详情页面)
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult SearchQuotaDetailByMonth(HotQuotaQModel formValues) 
        {
            try
            {
                // Same month query and team check as SearchQuotasByMonth; only the rendered view,
                // "QuotaDetailsList", differs.
                HotQuotaQModel model = new HotQuotaQModel
                {
                    InformationCode = formValues.InformationCode,
                    ChannelsCode = formValues.ChannelsCode,
                    Month = formValues.Month,
                    QuotaModels = hotQuotaManagerService.SearchQuotasByMonth(formValues),
                    ProductModel = hotQuotaManagerService.GetProductBaseInfoByCode(new HotInformationModel { InformationCode = formValues.InformationCode })
                };
                // With an empty list the per-day team lookups are skipped.
                if (model.QuotaModels.Count() > 0)
                {
                    TeamGroupModel tgModel;
                    foreach (HotQuotaModel m in model.QuotaModels)
                    {
                        tgModel = hotQuotaManagerService.GetTeamGroupByCode(model.InformationCode + "_" + m.Dates.ToString("yyMMdd"));
                        // IsTeam needs product state 5 or 6 and a non-empty TramNum on the
                        // matching team group.
                        m.IsTeam = (model.ProductModel.State == 5 || model.ProductModel.State == 6) && !string.IsNullOrEmpty(tgModel.TramNum);
                    }
                }
                return View("QuotaDetailsList", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }  
        }

        /// <summary>
        /// 验证库存下达时间是否有效
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public string CheckIsValidQuota(HotQuotaQModel formValues)
        {
            // Returns "Y" only when the service check returns a value above zero, and "N"
            // otherwise; there is no try/catch.
            string returnValue = "N";
            if (hotQuotaManagerService.CheckIsValidQuota(formValues) > 0)
            {
                returnValue = "Y";
            }
            return returnValue;
        }

        /// <summary>
        /// 修改库存开放状态
        /// </summary>
        /// <param name="id">库存ID</param>
        /// <param name="value">库存开放状态:0-开放，1-关闭</param>
        /// <returns></returns>
        public ActionResult UpdateQuotaIsLock(int id, int value, int index)
        {
            try
            {
                // The service applies the new open state and returns the updated quota, which is
                // rendered with the same row view that SaveQuotaInfo uses.
                HotQuotaModel model = hotQuotaManagerService.UpdateQuotaIsLock(id, value);
                // The index is not part of the service result, so the caller's value is copied
                // onto the returned model before rendering.
                model.Index = index;
                return View("QuotaDetailInfo", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error"); 
            }  
        }

        /// <summary>
        /// 批量删除库存
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult BathDeleteQuota(HotQuotaQModel formValues)
        {
            try
            {
                // The delete runs first; the redirect then rebuilds the listing from only the
                // product and channel codes.
                hotQuotaManagerService.BatchDeleteQuota(formValues);
                HotQuotaQModel model = new HotQuotaQModel
                {
                    InformationCode = formValues.InformationCode,
                    ChannelsCode = formValues.ChannelsCode
                };
                // RedirectToAction turns the public properties of this new model into route values
                // for the SearchQuotas request.
                return RedirectToAction("SearchQuotas", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error"); 
            }  
        }

        /// <summary>
        /// 展示所有资源(详情页面)
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult SearchResourceByQuota(ResourceQModel formValues) 
        {
            try
            {
                // Loads every resource of the quota for the read-only "QuotaResourcesDetail" view,
                // passing the dictionary path to the service.
                ResourceQModel model = new ResourceQModel
                {
                    QuotaCode = formValues.QuotaCode,
                    QuotaResourcesList = hotQuotaManagerService.SearchResourceByQuota(formValues, Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                return View("QuotaResourcesDetail", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 单道库存营销详情
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult SearchMarketingByQuota(HotInformationMarketingQModel formValues)
        {
            try
            {
                // Only QuotaCode is carried over, together with the marketing list the service
                // returns for that quota.
                HotInformationMarketingQModel model = new HotInformationMarketingQModel
                {
                    QuotaCode = formValues.QuotaCode,
                    QuotaMarketingList = hotQuotaManagerService.SearchMarketingByQuota(formValues)
                };
                return View("QuotaMarketingDetail", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 查询所有资源
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult GetAllResourceList(ResourceQModel formValues)
        {
            try
            {
                // Unlike SearchResourcesList, this does not force a page size of 5, so the bound
                // PagedSetting is used as posted.
                ViewData["ResourcesType"] = GetSelectLists("ResourcesType");
                // SelQuotas is carried through so the "BathModifyResources" view knows which
                // quotas the batch edit applies to.
                ResourceQModel model = new ResourceQModel
                {
                    SelQuotas = formValues.SelQuotas,
                    IsValid = formValues.IsValid,
                    IsFixed = formValues.IsFixed,
                    HotResourcesList = hotQuotaManagerService.GetPagedResourceList(formValues, Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                return View("BathModifyResources", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }    
        }

        /// <summary>
        /// 批量修改资源库存
        /// </summary>
        /// <param name="formValues"></param>
        public void BathSaveQuotaResources(HotQuotaQModel formValues)
        {
            // A void action sends an empty response; exceptions are not caught, so a failure
            // reaches the caller as an error status.
            hotQuotaManagerService.BatchSaveQuotaResources(formValues);
        }

        /// <summary>
        /// 根据渠道、产品、日期查询库存
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public string SearchQuotaByChannelCode(HotQuotaModel model) 
        {
            // The service string is returned as the response content, with no wrapping or error
            // handling.
            return hotQuotaManagerService.SearchQuotaByChannelCode(model);
        }

        /// <summary>
        /// 初始化所有的下拉框
        /// </summary>
        private void GetInitData()
        {
            // The DepartureType dropdown is built from the dictionary's "Schedule" node.
            ViewData["DepartureType"] = GetSelectLists("Schedule");
        }

        public IList<SelectListItem> GetSelectLists(string nodeName)
        {
            // The dictionary file is opened through XMLTools on each call; nothing is cached here.
            string XMLPATH = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools xml = new XMLTools(XMLPATH);

            // The first option is a placeholder with an empty Value, so leaving the dropdown
            // unselected posts an empty string.
            List<SelectListItem> items = new List<SelectListItem> { new SelectListItem { Text = "-- 请选择 --", Value = "" } };
            SelectListItem item;
            // Entries are added in the order GetDictionaryList returns them, after the
            // placeholder.
            foreach (SysDictionary sd in xml.GetDictionaryList(nodeName))
            {
                // The dictionary Key becomes the option value and the dictionary Value becomes the
                // visible text; for example, Key "1" with Value "A" shows A and posts 1.
                item = new SelectListItem
                {
                    Text = sd.Value,
                    Value = sd.Key
                };
                items.Add(item);
            }
            // Even when the node has no entries, the list still holds the placeholder, so it is
            // never empty.
            return items;
        }
    }
}
