/*
 * Shows and edits the sales channels of one product, identified by InformationNum, and the rebate
 * amounts under each channel. Every read and write goes through one HotChannelsService held by the
 * controller. Page actions log exceptions and redirect to the Error action. The check, quota and
 * delete actions return plain values and let exceptions propagate. Saving redirects back to
 * ModifyChannels, so the edit page reloads with fresh data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core.Tools;
using BELTETRA.Web.MVC.Controllers;

namespace Vacation.Controllers
{
    public class ChannelsController : BaseController
    {
        
        /// <summary>
        /// Created with the controller and shared by all of its actions.
        /// </summary>
        HotChannelsService  channelsService=new HotChannelsService();

        /// <summary>
        /// 修改该产品的渠道以及渠道下的返佣奖励金额
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult ModifyChannels(HotChannelsQModel formValues)
        {
            try
            {
                // A new query model is returned instead of the posted one, so only InformationNum
                // carries over from the request.
                HotChannelsQModel   returnModel=new HotChannelsQModel();

                returnModel.InformationNum = formValues.InformationNum;

                HotChannelsModel    searchModel =new HotChannelsModel ();
                searchModel.InformationNum  =   formValues.InformationNum;

                returnModel.ChannelsModels = channelsService.SearchProductChannels(searchModel);

                // When no channels are saved, the view still gets one blank row bound to this
                // product to fill in. DetailChannels skips this step and may hand its view a null
                // or empty list.
                if (returnModel.ChannelsModels == null || returnModel.ChannelsModels.Count < 1)
                {
                    returnModel.ChannelsModels  =   new List<HotChannelsModel>();
                    returnModel.ChannelsModels.Add(new HotChannelsModel { InformationNum = formValues.InformationNum });
                }
                return View(returnModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 显示某个产品的渠道以及奖励金额
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public ActionResult DetailChannels(HotChannelsQModel formValues)
        {
            try
            {
                 
                HotChannelsQModel   returnModel=new HotChannelsQModel();

                returnModel.InformationNum = formValues.InformationNum;

                HotChannelsModel    searchModel =new HotChannelsModel ();
                searchModel.InformationNum  =   formValues.InformationNum;

                returnModel.ChannelsModels = channelsService.SearchProductChannels(searchModel);

                return View(returnModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        public ActionResult SaveChannels(HotChannelsModel formValues)
        {
            try
            {
                // An update needs both a positive ChannelsId and a non-empty ChannelsCode. For
                // example, ChannelsId 5 with an empty code is inserted as a new channel.
                if (formValues.ChannelsId > 0 && !formValues.ChannelsCode.IsNullOrEmpty())
                  channelsService.UpdateChannels(formValues);
                else
                  channelsService.AddChannels(formValues);
                // The route value carries InformationNum, so ModifyChannels reloads the same
                // product.
                return RedirectToAction("ModifyChannels", new { InformationNum = formValues.InformationNum });
                
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return RedirectToAction("Error", "Error");
            }
        }

        /// <summary>
        /// 检查添加时，是否存在重复的渠道类型
        /// </summary>
        /// <param name="formValues"></param>
        /// <returns></returns>
        public string CheckChannelsTypeIsExists(HotChannelsModel formValues)
        {
            // Returns "Y" when the service reports a channel of the same type already present,
            // otherwise "N".
            string sResult = "N";
            if (channelsService.CheckChannelsTypeIsExists(formValues))
                sResult = "Y";
            return sResult;
        }

        /// <summary>
        /// 查询该渠道下是否存在配额
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool SearchQuotaByChannel(HotChannelsModel model)
        {
            IList<HotQuotaModel> channelQuota = channelsService.SearchQuotaByChannel(model);

            // True when the service returns at least one quota for the channel.
            if (channelQuota.Count() > 0)
                return true;
            else
                return false;
           
        }

        /// <summary>
        /// 删除渠道
        /// </summary>
        /// <param name="model"></param>
        public void DeleteChannel(HotChannelsModel model)
        {
            channelsService.DeleteChannel(model);
        }
    }
}
