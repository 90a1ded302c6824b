/*
 * Lists vacation-channel distributors for the current employee and turns their status codes into
 * display text. Both actions ask DistributorsManagerService for page 1 with 10 rows, then look up
 * each row's State under AuditState and its IsAvlid under IsAvlid in Dictionary.xml.
 * InitHeavyBuyer renders the full Distributor view with an empty filter, while QueryHeavyBuyerList
 * renders the DistributorList view with the posted filter.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;

namespace Vacation.Controllers
{
    /// <summary>
    /// 大客户
    /// </summary>
    public class HeavyBuyerController : BaseController
    {
        /// <summary>
        /// 服务
        /// </summary>
        private readonly DistributorsManagerService _service;

        public HeavyBuyerController()
        {
            _service = new DistributorsManagerService();
        }

        /// <summary>
        /// 初始化大客户数据
        /// </summary>
        /// <returns></returns>
        public ActionResult InitHeavyBuyer()
        {
            // An empty organ model plus the Vacation channel leaves only the channel and the
            // employee id as filters.
            var data = new DistributorsQModel()
            {
                DistributorList = _service.QueryListByCondition(
                 new CrmDistributorsModel()
                {
                    OrganModel = new VacationOrganModel(),
                    Channel = (int)DistributorChannel.Vacation
                }, GlobalContext.Current.UserInfo.EmployeeId, 1, 10)
            };
            // The dictionary file is opened only when there are rows to translate.
            if (data.DistributorList.Count > 0)
            {
                XMLTools xmlTools = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                foreach (var item in data.DistributorList)
                {
                    item.StateName = xmlTools.GetDictionary("AuditState", item.State.ToString()).Value;
                    item.IsAvlidValue = xmlTools.GetDictionary("IsAvlid", item.IsAvlid.ToString()).Value;
                }
            }
            return View("Distributor", data);
        }

        /// <summary>
        /// 查询大客户
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult QueryHeavyBuyerList(DistributorsQModel model)
        {
            // IsMe narrows the search to rows created by the signed-in login. The channel is then
            // forced to Vacation whatever the form sent, and results always restart at page 1.
            if (model.IsMe)
            {
                model.Distributor.CreateBy = GlobalContext.Current.UserInfo.LoginId;
            }
            model.Distributor.Channel = (int)DistributorChannel.Vacation;
            model.DistributorList = _service.QueryListByCondition(model.Distributor, GlobalContext.Current.UserInfo.EmployeeId, 1, 10);
            if (model.DistributorList.Count > 0)
            {
                XMLTools xmlTools = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                foreach (var item in model.DistributorList)
                {
                    item.StateName = xmlTools.GetDictionary("AuditState", item.State.ToString()).Value;
                    item.IsAvlidValue = xmlTools.GetDictionary("IsAvlid", item.IsAvlid.ToString()).Value;
                }
            }
            return View("DistributorList", model);
        }
    }
}
