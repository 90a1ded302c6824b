/*
 * Serves the marketing-rule pages by passing request models to one MarketingRuleService and
 * choosing a view or a redirect. Write actions (saving a batch, toggling validity, saving quota
 * settings) end by redirecting to a read action, so the page is rebuilt from stored data rather
 * than from the posted form. The detail actions update or read one rule by id and render it with
 * the request's Index copied onto it. Dropdown options come from Dictionary.xml through
 * GetSelectLists, and SetQuotaMarketingRule puts them into ViewData before rendering.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

using BELTETRA.Core.Tools;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;

namespace Vacation.Controllers
{
    /// <summary>
    /// 营销规则
    /// </summary>
    public class MarketingRuleController : BaseController
    {
        private MarketingRuleService marketingRuleService = new MarketingRuleService();
        /// <summary>
        /// Lists the stored rules that match formValues and renders the default view with them
        /// attached to Models. Any failure is logged and sends the user to Error/Error.
        /// </summary>
        public ActionResult AddMarketingRule(HotInformationMarketingQModel formValues)
        {
            try
            {
                //读取记录
                formValues.Models = marketingRuleService.SearchQuotaMarketingRules(formValues);
                return View(formValues);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }

        }

        public ActionResult SaveMarketingRule(HotInformationMarketingQModel formValues)
        {

            try
            {
                marketingRuleService.AddBatchMarketingRule(formValues);
                // The posted query model becomes route values, so its simple fields such as
                // QuotaCode reappear on the redirect, and AddMarketingRule reloads the same
                // filtered list after the batch insert.
                return RedirectToAction("AddMarketingRule", formValues);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// Returns the literal "Y" once the delete call returns. There is no try block here, so a
        /// service exception is neither logged by this action nor turned into the Error redirect.
        /// </summary>
        public string DeleteMarketingRule(HotInformationMarketingModel formValues)
        {
            marketingRuleService.DeleteMarketingRule(formValues);
            return "Y";
        }

        public ActionResult SetMarketingRuleValid(HotInformationMarketingModel  model)
        {
          
            marketingRuleService.SetMarketingRuleValid(model);

            // Only QuotaCode is carried into the redirect, so the reloaded list is filtered by
            // that quota alone, whatever else the posted rule held.
            HotInformationMarketingQModel qmodel = new HotInformationMarketingQModel() { QuotaCode=model.QuotaCode};

            return RedirectToAction("AddMarketingRule", qmodel);
        }
 

        /// <summary>
        /// 设置规则
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public ActionResult SetQuotaMarketingRule(HotInformationMarketingQModel qmodel)
        {             
            // Must run before the view renders, because the view reads the DepartureType list from
            // ViewData.
            GetInitData();
            // Builds a fresh query model instead of passing qmodel on. The two codes are copied,
            // and the channel, that channel's rules and the product are each looked up by code
            // through the service.
            HotInformationMarketingQModel model = new HotInformationMarketingQModel
            {
                ChannelsCode = qmodel.ChannelsCode,
                InformationCode = qmodel.InformationCode,
                ChannelsModel = marketingRuleService.GetChannelByCode(new HotChannelsModel { ChannelsCode = qmodel.ChannelsCode }),
                QuotaMarketingList = marketingRuleService.SearchChannelMarketingRule(qmodel),
                ProductModel = marketingRuleService.GetProductBaseInfoByCode(new HotInformationModel() { InformationCode = qmodel.InformationCode }),
            };

            return View("SearchQuotaMarketingRule", model);
        }   


        /// <summary>
        /// 设置规则是否有效
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult UpdateMarketingRuleIsValid(HotInformationMarketingModel model)
        {
            try
            {
                marketingRuleService.SetMarketingRuleValid(model);

                // The rule is read back after the update so the view shows stored values. Index is
                // not part of that result, so the request's Index is copied on for the view.
                HotInformationMarketingModel omodel = marketingRuleService.SearchMarketingRuleById(model);

                omodel.Index = model.Index;

                return View("MarketingRuleDetailInfo", omodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

         
        /// <summary>
        /// 查询规则
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public string CheckIsValidQuotaMarketingRule(HotInformationMarketingQModel qmodel)
        {
            // Passes the service's string result straight through as the response body.
            return marketingRuleService.CheckIsValidQuotaMarketingRule(qmodel);
        }

        /// <summary>
        /// 保存策略设置的规则
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public ActionResult SaveSetQuotaMarketingRule(HotInformationMarketingQModel qmodel)
        {

            marketingRuleService.SaveSetQuotaMarketingRule(qmodel);

            // Redirecting with qmodel as route values rebuilds SetQuotaMarketingRule for the same
            // channel and information codes, now showing the saved data.
            return RedirectToAction("SetQuotaMarketingRule", qmodel);
        }


        /// <summary>
        ///查询规则明细
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public ActionResult SearchQuotasMarketingRuleDetail(HotInformationMarketingQModel qmodel)
        {
            // Builds the same composite model as SetQuotaMarketingRule but skips GetInitData, so
            // this view gets no DepartureType list.
            HotInformationMarketingQModel model = new HotInformationMarketingQModel
            {
                ChannelsCode = qmodel.ChannelsCode,
                InformationCode = qmodel.InformationCode,
                ChannelsModel = marketingRuleService.GetChannelByCode(new HotChannelsModel {  ChannelsCode = qmodel.ChannelsCode }),
                QuotaMarketingList = marketingRuleService.SearchChannelMarketingRule(qmodel),
                ProductModel = marketingRuleService.GetProductBaseInfoByCode(new HotInformationModel() { InformationCode = qmodel.InformationCode }),
            };

            return View("MarketingRuleDetailList", model);
        }  

        /// <summary>
        /// 保存规则明细
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult SaveQuotaMarketingRuleInfo(HotInformationMarketingModel model)
        {
            // Follows the same update, read back by id and copy Index steps as
            // UpdateMarketingRuleIsValid, but without the logging and Error redirect.
            marketingRuleService.UpdateMarketingRuleInfo(model);
            HotInformationMarketingModel omodel = marketingRuleService.SearchMarketingRuleById(model);
            omodel.Index = model.Index;
            return View("MarketingRuleDetailInfo", omodel);
        }

        /// <summary>
        /// 查询规则修改明细
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult SearchMarketingRuleInfo(HotInformationMarketingModel model)
        {
            HotInformationMarketingModel omodel = marketingRuleService.SearchMarketingRuleById(model);
            omodel.Index = model.Index;
            return View("MarketingRuleModifyInfo", omodel);
        }

         
        /// <summary>
        /// 初始化搜索条件下拉框
        /// </summary>
        private void GetInitData()
        {
            ViewData["DepartureType"] = GetSelectLists("Schedule");

        }


        /// <summary>
        /// 获取系统字段
        /// </summary>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public IList<SelectListItem> GetSelectLists(string nodeName)
        {
            // Reads and parses the dictionary file on every call; nothing is cached between
            // requests.
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools _Dictionary = new XMLTools(path);

            // The first entry has an empty Value, so a dropdown left on the prompt posts an empty
            // string.
            List<SelectListItem> listItem = new List<SelectListItem>() { 
			new SelectListItem{ Text = "-- 请选择 --", Value ="" },
			};
            foreach (var item in _Dictionary.GetDictionaryList(nodeName))
            {
                // Dictionary keys become option values and dictionary values become the display
                // text. For node "Schedule", each entry adds one option after the prompt.
                SelectListItem sitem = new SelectListItem
                {
                    Text = item.Value,
                    Value = item.Key,
                };
                listItem.Add(sitem);
            }
            return listItem;
        }


    }
}
