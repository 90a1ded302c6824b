/*
 * Serves the back-office pages and AJAX endpoints for creating, editing, viewing and checking
 * vacation products, all through one ProductManagementService held in a field. Most actions read a
 * product by its InformationCode and attach picture and remark lists. Before rendering,
 * GetInitData fills display text for coded fields from the Dictionary.xml file under
 * ~/XMLDocument. SaveProduct first pushes posted images and video to FTP through UploadProductImg,
 * UploadVideo and SaveFilesByFTP, writing the resulting URLs onto the model, and only then adds or
 * updates the product. SearchProductData walks pictures, itinerary days, channels, quotas and
 * their resources, and returns a list of problems separated by HTML line breaks.
 */
using BELTETRA.Web.MVC.Controllers;
using System.Web.Mvc;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using System;
using BELTETRA.Core.Web;
using BELTETRA.Core.Tools;
using System.IO;
using System.Web;
using BELTETRA.Core;
namespace Vacation.Controllers
{
    public class ProductController : BaseController
    {
        /// <summary>
        /// One service instance per controller instance, used by every action and by GetInitData;
        /// no action creates its own.
        /// </summary>
        ProductManagementService productManagementService = new ProductManagementService();
        /// <summary>
        /// 新增产品
        /// </summary>
        /// <returns></returns>
        public ActionResult AddProduct(HotInformationModel formValues)
        {
            try
            {
                //模块权限验证
                int cou = GlobalContext.Current.LoginUserFunctions.Where(a => !a.Url.IsNullOrEmpty() && a.Url.Equals("/Product/AddProduct")).Count();
                // Only AddProduct checks module rights: the login user's function list must hold
                // an entry whose Url is exactly /Product/AddProduct, otherwise the user is sent to
                // the NoAuthorityAccess page.
                if (cou <= 0)
                    return RedirectToAction("NoAuthorityAccess", "Error");
                // The creator name is stamped on the model on every visit, whether the form is for
                // a new or an existing product.
                formValues.CreateByName = GlobalContext.Current.UserInfo.Name;
                // A non-empty InformationCode means an existing product is being edited. Its base
                // data is looked up by code with formValues as the argument, and the return value
                // is not kept, so the view is built from formValues with pictures and dictionary
                // text added.
                if (!formValues.InformationCode.IsNullOrEmpty())
                {
                    productManagementService.GetProductBaseInfoByCode(formValues);
                    //查询产品图片列表
                    formValues.PictureModels = productManagementService.SearchProductPictures(formValues.InformationCode);
                    GetInitData(formValues);
                }
                else
                {
                    // New product: only the motif list and the default urgency are prepared;
                    // GetInitData is not run here, so the other display values stay as posted.
                    formValues.MotifModels = productManagementService.GetMotifModels();
                    GetdefaultData(formValues);
                }
                return View(formValues);
            }
            catch (Exception ex)
            {
                // Any failure, including the permission query and the service calls, is logged and
                // turned into a redirect to the Error action.
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }
        /// <summary>
        /// 进入产品维护页面
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult ShowTabModifyProduct(HotInformationQModel formValues)
        {
            try
            {
                // Builds a fresh query model instead of reusing the posted one, so only
                // InformationCode and CurrentTabNum carry over into the tab page, along with the
                // base info and remark list.
                HotInformationQModel q = new HotInformationQModel()
                {
                    InformationCode = formValues.InformationCode,
                    CurrentTabNum = formValues.CurrentTabNum,
                    //获取产品基本信息信息
                    Info = productManagementService.GetProductBaseInfoByCode(new HotInformationModel() { InformationCode = formValues.InformationCode }),
                    //查询产品备注信息列表
                    InfoRemarksModels = productManagementService.GetProductRemarksList(new HotInformationRemarksModels() { InformationCode = formValues.InformationCode })
                };
                // The view is named explicitly because it differs from the action name.
                return View("TabModifyProduct", q);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }
        /// <summary>
        /// 展示产品图片列表
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult PictureList(BELTETRA.NewModels.QModel.Vacation.HotPictureQModel formValues)
        {
            try
            {
                // The picture lookup keys on InofrmationNum, which carries the product code, as
                // UploadProductImg and DeletePicture also show.
                formValues.Models = productManagementService.SearchProductPictures(formValues.InofrmationNum);
                return View(formValues);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 添加产品基本信息和图片信息
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        [ValidateInput(false)]
        public ActionResult SaveProduct(HotInformationModel formValues)
        {
            // Input validation is off for this action, so posted HTML is accepted. Uploads run
            // first because they write picture paths and VideoPath onto formValues, which the add
            // or update call then saves.
            try
            {
                //上传图片
                UploadProductImg(formValues);
                // UploadVideo always assigns VideoPath, so a save without a new video file stores
                // an empty path.
                UploadVideo(formValues);
                // Both a non-empty code and a positive InformationId are needed to update; missing
                // either one makes the save an insert.
                if (!formValues.InformationCode.IsNullOrEmpty() && formValues.InformationId > 0)
                    productManagementService.UpdateProductBaseInfo(formValues);
                else
                    productManagementService.AddProductBaseInfo(formValues);
                // CurrentOperatorType chooses where to go next. Update returns to the maintenance
                // tabs at tab 0. Anything else goes back to AddProduct with whatever
                // InformationCode formValues holds after saving.
                if (formValues.CurrentOperatorType == (int)EditActionType.Update)
                    return RedirectToAction("ShowTabModifyProduct", new HotInformationQModel()
                    {
                        InformationCode = formValues.InformationCode,
                        CurrentTabNum = 0
                    });
                else
                    return RedirectToAction("AddProduct", new { InformationCode = formValues.InformationCode });
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
       }
        /// <summary>
        /// 展示详细产品信息
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult ShowTabDetailProduct(HotInformationModel formValues)
        {
            try
            {
                // Called before any data is read, so it runs on every request for this tab.
                productManagementService.updateProductAttention(formValues.InformationCode);
                HotInformationQModel q = new HotInformationQModel()
                {
                    InformationCode = formValues.InformationCode,
                    //获取产品基本信息信息
                    Info = productManagementService.GetProductBaseInfoByCode(formValues),
                    //查询产品备注信息列表
                    InfoRemarksModels = productManagementService.GetProductRemarksList(new HotInformationRemarksModels() { InformationCode = formValues.InformationCode })
                };
                // Renders TabDetailsProduct with base info and remarks only; no picture list or
                // dictionary text is attached here.
                return View("TabDetailsProduct", q);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }
        /// <summary>
        /// 查看产品
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult DetailProduct(HotInformationModel formValues)
        {
            try
            {
                //获取产品基本信息信息
                productManagementService.GetProductBaseInfoByCode(formValues);
                //查询产品图片列表
                formValues.PictureModels = productManagementService.SearchProductPictures(formValues.InformationCode);
                // Runs after the lookup and picture query, turning the model's codes into display
                // text for the view.
                GetInitData(formValues);
                return View(formValues);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }
        /// <summary>
        /// 查看产品详细信息
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult ShowProductInfo(HotInformationModel formValues)
        {
            try
            {
                //获取产品基本信息信息
                HotInformationModel info = productManagementService.GetProductBaseInfoByCode(formValues);
                // Unlike DetailProduct, this works on the returned model rather than the posted
                // one and adds no picture list.
                GetInitData(info);
                return View(info);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }
        /// <summary>
        /// 修改产品状态
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult UpdateProductState(HotInformationModel formValues)
        {
            try
            {
                // The state change goes through the service with the posted model, then the user
                // returns to the ProductManagement list page.
                productManagementService.SetState(formValues);
                return RedirectToAction("ProductManagement", "ProductManagement");
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }
        /// <summary>
        /// 发布产品验证
        /// </summary>
        /// <param name="formValue"></param>
        /// <returns></returns>
        public string SearchProductData(HotInformationModel formValue)
        {
            // Collects every problem instead of stopping at the first. Each message ends with
            // </br>, so the caller can show the string as HTML lines.
            string re = "";
            //获取产品图片信息
            IList<HotPictureModel> picture = productManagementService.SearchProductPictures(formValue.InformationCode);
            // A product with no pictures fails the check.
            if (picture.Count() == 0)
                re += "没有添加图片;</br>";
            //查询产品表
            HotInformationModel info = productManagementService.GetProductBaseInfoByCode(formValue);
            // TravelDays from the product record sets both the upper limit on itinerary rows and
            // the range of days checked below.
            int travelDays = info.TravelDays;
            //查询行程表
            HotTravelModel tModel = new HotTravelModel() { InformationNum = formValue.InformationCode };
            IList<HotTravelModel> travels = productManagementService.SearchTravels(tModel);
            // Example: TravelDays 3 with 4 itinerary rows adds the too-many message; with 3 or
            // fewer rows nothing is added here.
            if (travels.Count() > travelDays)
            {
                re += "行程个数大于产品信息里的行程天数;</br>";
            }
            //查询每一天都有没有行程
            for (int t = 1; t <= travelDays; t++)
            {
                // Each day from 1 to TravelDays is looked up on its own, and a day whose
                // TravelCode comes back empty is reported by number. For example, TravelDays 3
                // with only days 1 and 3 filled yields one message, for day 2. With TravelDays 0
                // the loop does not run.
                HotTravelModel model = new HotTravelModel { Days = t, InformationNum = formValue.InformationCode };
                if (productManagementService.GetTravelInfo(model).TravelCode.IsNullOrEmpty())
                {
                    re = re + "第" + t + "天行程没有填;</br>";
                }
            }

            //查询渠道表
            HotChannelsModel cmodel = new HotChannelsModel { InformationNum = formValue.InformationCode };
            // Channels drive the rest of the check; with none, only the no-channel message is
            // added in the else branch.
            IList<HotChannelsModel> channels = productManagementService.SearchProductChannels(cmodel);
            if (channels.Count() > 0)
            {
                foreach (HotChannelsModel channel in channels)
                {
                    //查询配额表
                    List<HotQuotaModel> quotas = productManagementService.SearchQuotasByChannelsCode(channel).Where(a=>a.IsLock==true).ToList();
                    // Only quotas with IsLock true count as valid. A channel whose quotas are all
                    // unlocked gets one message and no price or resource checks.
                    if (quotas.Count() == 0)
                        re = re + "渠道" + channel.ChannelsName + "没有有效配额;</br>";
                    else
                    {
                        foreach (var item in quotas)
                        {
                            // The store price must be strictly higher than the adult selling
                            // price: 1000 against 1000 is reported, while 1001 against 1000
                            // passes.
                            if (item.StorePrice <= item.AdultSellPrice)
                            {
                                re = re + "渠道" + channel.ChannelsName + "的" + item.Dates.ToShortDateString() + "的配额的市场参考价必须大于成人销售价;</br>";
                            }
                            //查询配额关联资源
                            ResourceQModel model = new ResourceQModel { QuotaCode = item.QuotaCode };
                            // One resource query per valid quota, with the dictionary file path as
                            // the second argument.
                            IList<HotResourcesModel> reslist = productManagementService.SearchResourcesByQuota(model, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                            //如果是国外目的地。判断有没有住宿
                            if (info.Type == (int)ResourceType.International || info.Type == (int)ResourceType.FreeDay)
                            {
                                // International and FreeDay products need at least one fixed hotel
                                // resource in the quota; hotel resources that are not fixed, or
                                // fixed resources of other types, do not count.
                                reslist = reslist.Where(a => a.ResourcesType == (int)ProductResourceType.Hotel && a.IsFixed == (int)YesOrNo.Yes).ToList();
                                if (reslist.Count() == 0)
                                    re = re + "渠道" + channel.ChannelsName + "的" + item.Dates.ToShortDateString() + "的配额没有外购线路的固定资源;</br>";
                            }
                            else
                            {
                                // Every other product type needs at least one fixed resource of
                                // any kind.
                                reslist = reslist.Where(a => a.IsFixed == (int)YesOrNo.Yes).ToList();
                                if (reslist.Count() == 0)
                                    re = re + "渠道" + channel.ChannelsName + "的" + item.Dates.ToShortDateString() + "的配额没有固定资源;</br>";
                            }
                        }
                    }
                }
                // With two or more channels, B2B and B2C quotas are compared. Only the first two
                // channels in the returned order take part; any further channels are ignored here.
                if (channels.Count() > 1)
                {
                    List<HotQuotaModel> b2bquotas = new List<HotQuotaModel>();
                    List<HotQuotaModel> b2cquotas =new List<HotQuotaModel>();
                    // Roles are chosen by an exact match of the first channel's name to B2B. If
                    // the name is anything else, the second channel is treated as B2B and the
                    // first as B2C.
                    if (channels[0].ChannelsName == "B2B")
                    {
                        b2bquotas = productManagementService.SearchQuotasByChannelsCode(channels[0]).Where(a => a.IsLock == true).ToList();
                        b2cquotas = productManagementService.SearchQuotasByChannelsCode(channels[1]).Where(a => a.IsLock == true).ToList();
                    }
                    else
                    {
                        b2bquotas = productManagementService.SearchQuotasByChannelsCode(channels[1]).Where(a => a.IsLock == true).ToList();
                        b2cquotas = productManagementService.SearchQuotasByChannelsCode(channels[0]).Where(a => a.IsLock == true).ToList();
                    }
                    // If either side has no locked quotas there is nothing to pair, and the
                    // comparison is skipped.
                    if (b2bquotas.Count() > 0 && b2cquotas.Count() > 0)
                    {
                        foreach (var b2b in b2bquotas)
                        {
                            foreach(var b2c in b2cquotas)
                            {
                                // Every B2B quota is paired with every B2C quota on the same date,
                                // and the resource lists of both are fetched.
                                if (b2b.Dates.Equals(b2c.Dates))
                                {
                                    //查询配额关联资源
                                    ResourceQModel model = new ResourceQModel { QuotaCode = b2c.QuotaCode };
                                    IList<HotResourcesModel> reslist = productManagementService.SearchResourcesByQuota(model, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                                    ResourceQModel modelb = new ResourceQModel { QuotaCode = b2b.QuotaCode };
                                    IList<HotResourcesModel> reslistb = productManagementService.SearchResourcesByQuota(modelb, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                                    // Different resource counts report the date once, and continue
                                    // skips the ID comparison for this pair.
                                    if (reslistb.Count() != reslist.Count())
                                    {
                                        re = re + "渠道B2B和B2C在" + b2b.Dates.ToShortDateString() + "的配额的资源不一致;</br>";                                   
                                        continue;
                                    }
                                    // With equal counts, each B2B resource ID must appear in the
                                    // B2C list. The inner loop leaves j at the match, or at the
                                    // list length when there is none. Example: B2B IDs 5 and 7
                                    // against B2C IDs 5 and 9. ID 5 stops at j 0, while ID 7 runs
                                    // j to 2, which equals the count, so the date is reported and
                                    // the loop ends after one message.
                                    for (int i = 0; i < reslistb.Count(); i++)
                                    {
                                        int j;
                                        for (j = 0; j < reslist.Count(); j++)
                                        {
                                            if (reslistb[i].ResourcesId.Equals(reslist[j].ResourcesId))
                                            {
                                                break;
                                            }
                                        }
                                        if (j >= reslist.Count())
                                        {
                                            re = re + "渠道B2B和B2C在" + b2b.Dates.ToShortDateString() + "的配额的资源不一致;</br>";
                                            break;
                                        }
                                    }
                                    
                                }
                            }
                        }
                    }
                }
            }
            else
                re += "产品没有渠道;</br>";
            // An empty result means every check passed, so the caller gets the completion text
            // instead of an empty string.
            if (re.IsNullOrEmpty())
                re += "产品录入完整!!";
            return re;
        }
        /// <summary>
        /// 查看完成判断是否已查看
        /// </summary>
        /// <param name="formValue"></param>
        /// <returns></returns>
        public string UpdateIshandle(HotInformationModel formValue)
        {
            // Returns Y after the service call; exceptions from the service are not caught here.
            productManagementService.UpdateIshandle(formValue);
            return "Y";
        }
        /// <summary>
        /// 进入修改提醒产品人员界面
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult UpdateWarningEmail(HotInformationModel model)
        {
            // Replaces model with the one the lookup returns before rendering ModifyWarningEmail.
            model = productManagementService.GetProductBaseInfoByCode(model);
            return View("ModifyWarningEmail", model);
        }
        /// <summary>
        /// 修改提醒微信信息
        /// </summary>
        /// <param name="formValue"></param>
        /// <returns></returns>
        public bool SaveProductWarningEmail(HotInformationModel formValue)
        {
            try
            {
                // Returns true or false instead of redirecting, so an AJAX caller can tell success
                // apart; the exception is logged before false is returned.
                productManagementService.SaveProductWarningEmail(formValue);
                return true;
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return false;
            }
        }
        /// <summary>
        /// 查看产品备注
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult SearchProductRemark(HotInformationModel formValues)
        {
            try
            {
                // Only the code and remark list are filled; the RemarkDetail view gets no base
                // info.
                HotInformationQModel q = new HotInformationQModel()
                {
                    InformationCode = formValues.InformationCode,
                    //查询产品备注信息列表
                    InfoRemarksModels = productManagementService.GetProductRemarksList(new HotInformationRemarksModels() { InformationCode = formValues.InformationCode })
                };
                return View("RemarkDetail", q);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }
        /// <summary>
        /// 查询XML 维护的字典数据
        /// </summary>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public ActionResult QueryXMLData(string nodeName)
        {
            // Reads the entries under the requested node of the dictionary XML and returns them as
            // JSON. AllowGet is not passed, so MVC refuses this JSON result on GET requests.
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools tool = new XMLTools(path);
            IList<SysDictionary> dicts = tool.GetDictionaryList(nodeName);
            return Json(dicts);
        }
        /// <summary>
        /// 获取部门
        /// </summary>
        /// <returns></returns>
        public ActionResult SearchOrgans()
        {
            // AllowGet is passed here, so the department list can be fetched with a GET.
            return Json(productManagementService.GetOrgans().ToArray(),JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// 验证产品名称唯一
        /// </summary>
        /// <param name="InformationName"></param>
        /// <returns></returns>
        public string CheckProductNameIsExists(string InformationName,string InformationCode)
        {
            // Returns Y when the service reports the name as taken and N otherwise;
            // InformationCode is passed along with the name.
            string isExists = "N";
            if (productManagementService.CheckProductNameIsExists(InformationName, InformationCode))
                isExists = "Y";
            return isExists;
        }
        /// <summary>
        /// 删除图片
        /// </summary>
        /// <param name="PictureId"></param>
        /// <param name="InofrmationNum"></param>
        /// <returns></returns>
        public ActionResult DeletePicture(int PictureId, string InofrmationNum)
        {
            try
            {
                // Deletes by both picture ID and product code, then re-reads the remaining
                // pictures and renders the same PictureList view that the PictureList action uses.
                productManagementService.DeletePicture(new HotPictureModel()
                {
                    PictureId = PictureId,
                    InofrmationNum = InofrmationNum
                });
                BELTETRA.NewModels.QModel.Vacation.HotPictureQModel q=new HotPictureQModel(){
                InofrmationNum=InofrmationNum,
                Models = productManagementService.SearchProductPictures(InofrmationNum)
                };
                return View("PictureList", q);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
            
        }
        /// <summary>
        /// 修改产品
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult ModifyProduct(HotInformationModel formValues)
        {
            try
            {
                // Same flow as DetailProduct but without the picture list.
                productManagementService.GetProductBaseInfoByCode(formValues);
                GetInitData(formValues);
                return View(formValues);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }
        /// <summary>
        /// 填写审核不通过备注
        /// </summary>
        /// <returns></returns>
        public ActionResult AddNoPassRemark(HotInformationRemarksModels formValues)
        {
            // Only shows the form with the posted remark model; saving goes through
            // SaveProductNoPassRemarks.
            return View(formValues);
        }
        /// <summary>
        /// 填写下线备注
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult AddOffLineRemark(HotInformationRemarksModels formValues)
        {
            // Only shows the form; saving goes through SaveProductOffLineRemarks.
            return View(formValues);
        }
        /// <summary>
        /// 保存审核不通过备注
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        [ValidateInput(false)]
        public string SaveProductNoPassRemarks(HotInformationRemarksModels formValues)
        {
            // Validation is off for this action, so remark text may contain HTML. Returns Y once
            // saved; exceptions are not caught.
            productManagementService.SaveProductRemarks(formValues);
            return "Y";
        }
        /// <summary>
        /// 保存下线备注
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        [ValidateInput(false)]
        public string SaveProductOffLineRemarks(HotInformationRemarksModels formValues)
        {
            // Same contract as SaveProductNoPassRemarks, but through the off-line remark service
            // call.
            productManagementService.SaveProductOffLineRemarks(formValues);
            return "Y";

        }

        /// <summary>
        /// 修改时获取页面对应参数
        /// </summary>
        /// <param name="model"></param>
        private void GetInitData(HotInformationModel model)
        {
            // One XMLTools instance serves every lookup in this call. Each coded field is looked
            // up under its own node name, and the display text goes into the matching Value
            // property.
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools tool = new XMLTools(path);
            //目的地
            model.DepartcityValue = tool.GetDictionary("Departcity", model.Departcity);
            //出发城市
            model.ScheduleValue = tool.GetDictionary("Schedule", model.Schedule);
            //产品类型
            model.TypeValue = tool.GetDictionary("ProductType", model.Type.ToString());
            //是否日期必行
            model.PaymentTypeValue = tool.GetDictionary("PaymentType", (model.PaymentType).ToString());
            //产品标签
            model.TopicsTagsValue = tool.GetDictionary("TopicsTags", model.TopicsTags);
            //设置个性化标签
            model.MotifModels = productManagementService.GetMotifModels();
            // Both flags are turned into strings and lower-cased before lookup, so True is looked
            // up as true.
            model.IsHotValue = tool.GetDictionary("IsHot", model.IsHot.ToString().ToLower());
            model.IsSpecialsValue = tool.GetDictionary("IsSpecials", model.IsSpecials.ToString().ToLower());
            // LineClassValue is derived from ProductType, while TypeValue above comes from Type.
            model.LineClassValue = tool.GetDictionary("LineClass", model.ProductType.ToString());
            // A null RecommendLevel or Urgency is looked up as 0.
            model.RecommendLevelValue = tool.GetDictionary("RecommendLevel", !model.RecommendLevel.HasValue ? "0" : model.RecommendLevel.Value.ToString());
            model.DepartmentValue = tool.GetDictionary("LineDepartment", model.Department);
            model.UrgencyValue = tool.GetDictionary("Urgency", !model.Urgency.HasValue ? "0" : model.Urgency.Value.ToString());

        }
        /// <summary>
        /// 获取默认值
        /// </summary>
        /// <param name="model"></param>
        public void GetdefaultData(HotInformationModel model)
        {
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools tool = new XMLTools(path);
            //紧急级别
            model.Urgency = 1;
            // A new product starts at urgency 1, and its display text is read under the same key
            // so the form shows it at once.
            model.UrgencyValue = tool.GetDictionary("Urgency", "1");
        }
        /// <summary>
        /// 上传产品视屏并设置保存路径
        /// </summary>
        /// <param name="formValues"></param>
        void UploadVideo(HotInformationModel formValues)
        {
            // savedPath stays empty when no video is posted, and that empty value is still written
            // to VideoPath.
            string savedPath = "";
            string modPath = "/product";
            HttpPostedFileBase fileUpload = Request.Files["VideoPath"];
            if (fileUpload != null && !fileUpload.FileName.IsNullOrEmpty())
            {
                //文件名
                string filename = fileUpload.FileName;
                // Path.GetFileName drops any client directory part, and the current time to the
                // second is put in front. For example, clip.mp4 becomes the timestamp, an
                // underscore, then clip.mp4.
                filename = string.Format("{0:yyyy-MM-dd HHmmss}", DateTime.Now) + "_" + Path.GetFileName(filename);
                // The upload goes through an FtpClient built with videos into /product. The stored
                // URL joins Configs.vacationPictureUrl, /upload/videos, /product and the file
                // name.
                FtpClient fc = new FtpClient("videos");
                fc.UploadFile(fileUpload.InputStream, modPath, filename);
                //上传产品视频视频
                savedPath = Configs.vacationPictureUrl + "/upload/videos" + modPath + "/" + filename;
            }
            formValues.VideoPath = savedPath;
        }
        /// <summary>
        /// 上传产品图片并设置保存路径
        /// </summary>
        /// <param name="formValues"></param>
        void UploadProductImg(HotInformationModel formValues)
        {
            string savedPath = "";
            string modPath = "/product";
            // Loops over the total number of posted files, which also counts the VideoPath file,
            // and pairs form field uploadImg{i} with PictureModels[i]. The model must hold an
            // entry at every index whose file is present.
            for (int i = 0; i < Request.Files.Count; i++)
            {
                HttpPostedFileBase fileUpload = Request.Files["uploadImg" + i];
                if (fileUpload != null && fileUpload.FileName != "")
                {
                    //保存图片地址到Models
                    SaveFilesByFTP(fileUpload, modPath, ref savedPath);
                    formValues.PictureModels[i].PircturePath = Configs.vacationPictureUrl + "/upload/images" + modPath + "/" + savedPath;
                    // Each uploaded picture is typed as Other and tied to the product code.
                    formValues.PictureModels[i].Type = (int)PictureType.Other;
                    formValues.PictureModels[i].InofrmationNum = formValues.InformationCode;
                }
            }
        }

       

        /// <summary>
        /// 保存文件到文件系统，并返回保存的文件名称
        /// </summary>
        /// <param name="fileUpload"></param>
        /// <param name="modPath"></param>
        /// <param name="filename"></param>
        void SaveFilesByFTP(HttpPostedFileBase fileUpload, string modPath, ref string filename)
        {
            //文件名
            filename = string.Format("{0:yyyy-MM-dd HHmmss}", DateTime.Now) + "_" + Path.GetFileName(fileUpload.FileName);
            // The name follows the same timestamp and underscore scheme as videos, and the stream
            // handed to FTP is the one CreateMiniImage returns for 370, 260 and HW, not the raw
            // upload.
            FtpClient fc = new FtpClient("images");
            fc.UploadFile(Tools.ImageTools.CreateMiniImage(fileUpload.InputStream, 370, 260, "HW"), modPath, filename);
        }
    }
}
