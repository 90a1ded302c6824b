/*
 * Team lookup for the group views. QueryTeam fills a TeamPMQModel with one page of ten teams from
 * TeamPMMangerService, and QueryTeamModel loads one team by its code through
 * OrderTravellManagerService. Both pass the dictionary XML path to the service. Ajax calls to
 * QueryTeam get the list partial, and other calls get the full page. Each controller instance
 * builds its own pair of services in the constructor. Exceptions are logged and then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.NewModels.QModel.Vacation.GroupQModel;
using BELTETRA.Biz.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Core.Tools;
using BELTETRA.Biz.Vacation.GroupManager.MangerService;
namespace Vacation.Controllers.Group
{
    /// <summary>
    /// 发票管理
    /// </summary>
    public class InsuranceController : BaseController
    {
        #region 部分类定义组成员及构造函数

        private const string _currentPageUrl = "/Views/Group/Insurance/";//当前页Url地址
        private TeamPMMangerService _teamPMService;
        private OrderTravellManagerService _orderTravellService;


        public InsuranceController()
        {
            _teamPMService = new TeamPMMangerService();
            _orderTravellService = new OrderTravellManagerService();
        }
        #endregion

        #region 公共操作Action

       

        public ActionResult QueryTeam(TeamPMQModel qmodel)
        {
            try
            {
                // With no filter posted, an empty TeamGroupModel is used, so GetTeamList still
                // gets criteria and the service does the filtering.
                if (qmodel.TeamGroupModel == null)
                {
                    qmodel.TeamGroupModel = new TeamGroupModel();
                }

                // The page size is fixed at 10. PagedSetting is read without a null check, so a
                // null PagedSetting throws, and the exception is logged and rethrown.
                qmodel.TeamGroupList = this._teamPMService.GetTeamList(qmodel.TeamGroupModel, Server.MapPath("~/XMLDocument/Dictionary.xml"),
                                                             qmodel.PagedSetting.PagedIndex, 10);
                if (Request.IsAjaxRequest())
                    return View(_currentPageUrl + "TeamList.ascx", qmodel);
                else
                    return View(_currentPageUrl + "Team.aspx", qmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("团查询", LogMessageType.Error);
                throw ex;
            }
        }

        public ActionResult QueryTeamModel(string teamCode)
        {
            try
            {
                // Only null is screened out: an empty string still goes to the service lookup.
                if (teamCode !=null)
                {
                    TeamPMQModel qmodel = new TeamPMQModel
                    {
                        TeamGroupModel = _orderTravellService.GetTeamModel(new TeamGroupModel { TramNum = teamCode }, Server.MapPath("~/XMLDocument/Dictionary.xml")),
                    };
                    return View(_currentPageUrl + "InsuranceOperation.aspx", qmodel);
                }
            }
            catch (Exception ex)
            {
                ex.WriteLog("发票管理", LogMessageType.Error);
                // The bare throw rethrows the exception with its original stack trace.
                throw;
            }
            // Reached only when teamCode is null, and renders the action's default view with no
            // model.
            return View();
        }
        #endregion

    }
}
