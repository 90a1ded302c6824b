/*
 * Handles the product-manager side of group tours: searching products and tour groups, showing a
 * price calendar, confirming or cancelling a group, recording outside pooling, and listing or
 * editing a group's cost items. Each action builds a query model, asks TeamPMMangerService or
 * TeamCheckManagerService for data, and hands the result to a view under Group/TeamPM, mostly
 * passing the dictionary XML path so the services can resolve coded values. The paged actions
 * reuse the query model that the client posts back, so its PagedSetting and filter sub-models must
 * be present. Write actions log failures and end by re-rendering the matching list or returning a
 * short status text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.Core;
using BELTETRA.Core.Web;
using BELTETRA.Biz.Vacation.GroupManager.MangerService;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation.GroupQModel;
using BELTETRA.NewModels.QModel;
using BELTETRA.NewModels.Model.Comm;
using BELTETRA.Core.Tools;


namespace Vacation.Controllers
{
    public class TeamPMController : BaseController
    {
        // GET: /TeamPM/
        TeamPMMangerService _teamPMService;
        TeamCheckManagerService _teamCheckService;

        public TeamPMController()
        {
            _teamPMService = new TeamPMMangerService();
            _teamCheckService = new TeamCheckManagerService();

        }

        /// <summary>
        /// 产品----线路查询
        /// </summary>
        /// <returns></returns>
        public ActionResult QueryProduct(TeamPMQModel qmodel)
        {
            try
            {
                // The posted filter is discarded and replaced by a fresh one with State fixed at
                // 5, so the first search page always starts from the same default filter.
                qmodel.HotInformationModel = new HotInformationModel();
                qmodel.HotInformationModel.State = 5;
                // Always loads page 1 with 10 rows; later pages come from QueryProductPage.
                qmodel.InfoList = _teamPMService.GetProductinfo(qmodel.HotInformationModel, Server.MapPath("~/XMLDocument/Dictionary.xml"), 1, 10);

                return View("../Group/TeamPM/ProductSearch", qmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("团控产品查询", BELTETRA.Core.Tools.LogMessageType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 产品----线路查询
        /// </summary>
        /// <returns></returns>
        public ActionResult QueryProductPage(TeamPMQModel qmodel)
        {
            try
            {
                // Reuses the posted HotInformationModel and page index, so paging keeps the filter
                // set on the first search; qmodel.PagedSetting must be bound or this line throws.
                qmodel.InfoList = _teamPMService.GetProductinfo(qmodel.HotInformationModel, Server.MapPath("~/XMLDocument/Dictionary.xml"), qmodel.PagedSetting.PagedIndex, 10);

                return View("../Group/TeamPM/ProductList", qmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("团控产品查询", BELTETRA.Core.Tools.LogMessageType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 路线类型
        /// </summary>
        /// <returns></returns>
        public ActionResult GetLineClass()
        {
            // Reads the LineClass entries from the same dictionary file the services receive and
            // returns them as JSON for the client.
            string xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");

            XMLTools xmlTools = new XMLTools(xmlPath);

            return Json(xmlTools.GetDictionaryList("LineClass"));
        }

        //团查询
        public ActionResult QueryTeamList(string productName, string productCode, TeamPMQModel qmodel)
        {
            try
            {
                // The product name arrives URL-encoded and is decoded before it is shown in the
                // view.
                productName = Server.UrlDecode(productName);
                // productCode only seeds a new filter; when the client posts a TeamGroupModel,
                // that model's own ProductCode is used instead.
                if (qmodel.TeamGroupModel == null)
                {
                    qmodel.TeamGroupModel = new TeamGroupModel();
                    qmodel.TeamGroupModel.ProductCode = productCode;
                }
                qmodel.TeamGroupList = _teamPMService.GetTeamList(qmodel.TeamGroupModel, Server.MapPath("~/XMLDocument/Dictionary.xml"), qmodel.PagedSetting.PagedIndex, 10);
                // The name is set after the query, so here it labels the result view rather than
                // narrowing the search.
                qmodel.TeamGroupModel.ProductName = productName;
                // The header fields shown above the list are copied from the first returned group;
                // with no rows they stay as posted.
                if (qmodel.TeamGroupList.Count > 0)
                {
                    qmodel.TeamGroupModel.DepartcityValue = qmodel.TeamGroupList.FirstOrDefault().DepartcityValue;
                    qmodel.TeamGroupModel.ArriveCityName = qmodel.TeamGroupList.FirstOrDefault().ArriveCityName;
                    qmodel.TeamGroupModel.LineClassValue = qmodel.TeamGroupList.FirstOrDefault().LineClassValue;
                    qmodel.TeamGroupModel.TypeValue = qmodel.TeamGroupList.FirstOrDefault().TypeValue;
                    qmodel.TeamGroupModel.TravelDays = qmodel.TeamGroupList.FirstOrDefault().TravelDays;
                }
                return View("../Group/TeamPM/TeamSearch", qmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("团查询", BELTETRA.Core.Tools.LogMessageType.Error);
                throw ex;
            }
        }

        //团查询
        public ActionResult QueryTeamListPage(string productName, string productCode, TeamPMQModel qmodel)
        {
            try
            {
                // Unlike QueryTeamList, the name is not URL-decoded and is placed on the filter
                // before the query runs.
                if (qmodel.TeamGroupModel == null)
                {
                    qmodel.TeamGroupModel = new TeamGroupModel();
                    qmodel.TeamGroupModel.ProductCode = productCode;
                    qmodel.TeamGroupModel.ProductName = productName;
                }
                qmodel.TeamGroupList = _teamPMService.GetTeamList(qmodel.TeamGroupModel, Server.MapPath("~/XMLDocument/Dictionary.xml"), qmodel.PagedSetting.PagedIndex, 10);

                return View("../Group/TeamPM/TeamList", qmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("团查询", BELTETRA.Core.Tools.LogMessageType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 团期(价格)
        /// </summary>
        /// <returns></returns>
        public ActionResult Tours(string id)
        {
            // Builds four month blocks starting at the current system month, each also carrying
            // the previous and next month. For example, if the system date falls in month 12, the
            // first block has LastMonth 11, Month 12 and NextMonth 1, with NextYear one greater
            // than Year.
            List<NewDateCollection> tlist = new List<NewDateCollection>();
            DateBuild scheduleBuild = new DateBuild();
            DateTime date = DBTools.GetSysDate();
            for (int i = 0; i < 4; i++)
            {
                //出发日期
                NewDateCollection dcollection = new NewDateCollection();
                dcollection.LastYear = date.AddMonths(i - 1).Year;
                dcollection.Year = date.AddMonths(i).Year;
                dcollection.NextYear = date.AddMonths(i + 1).Year;
                dcollection.LastMonth = date.AddMonths(i - 1).Month;
                dcollection.Month = date.AddMonths(i).Month;
                dcollection.NextMonth = date.AddMonths(i + 1).Month;
                dcollection.list = scheduleBuild.GetMonth(date.AddMonths(i));
                tlist.Add(dcollection);
            }
            // The service fills prices for product id into the generated calendar; the returned
            // list replaces the local one.
            tlist = _teamPMService.GetPriceByDate(tlist, id);

            TeamPMQModel hpmqmodel = new TeamPMQModel();
            hpmqmodel.ProductCode = id;
            hpmqmodel.DateList = tlist;

            return View("../Group/TeamPM/tours", hpmqmodel);
        }
        //根据TeamCode查询团信息和订单列表
        public ActionResult QueryTeamModel(string teamCode)
        {
            try
            {
                // A null teamCode skips the lookup and falls through to the default view with no
                // model.
                if (teamCode != null)
                {
                    TeamPMQModel qmodel = new TeamPMQModel();
                    qmodel.TeamGroupModel = _teamPMService.GetTeamModel(new TeamGroupModel() { TramNum = teamCode }, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                    // Loads only the first page of orders, 5 rows, for the team;
                    // QueryTeamOrderPage serves the later pages.
                    qmodel.OrderListPage = _teamPMService.GetTeamOrderListPro(new TeamGroupModel() { TramNum = teamCode }, Server.MapPath("~/XMLDocument/Dictionary.xml"), 1, 5);
                    return View("../Group/TeamPM/TeamOperation", qmodel);
                }
            }
            catch (Exception ex)
            {
                ex.WriteLog("产品经理:团处理", BELTETRA.Core.Tools.LogMessageType.Error);
                throw;
            }
            return View();
        }

        /// <summary>
        /// 订单分页
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public ActionResult QueryTeamOrderPage(TeamPMQModel qmodel)
        {
            try
            {
                // Needs qmodel.TeamGroupModel.TramNum and PagedSetting from the posted form; only
                // the team number is passed on as the filter.
                qmodel.OrderListPage = _teamPMService.GetTeamOrderListPro(new TeamGroupModel() { TramNum = qmodel.TeamGroupModel.TramNum }, Server.MapPath("~/XMLDocument/Dictionary.xml"), qmodel.PagedSetting.PagedIndex, qmodel.PagedSetting.PagedSize);
                return View("../Group/TeamPM/OrderLsit", qmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("产品经理:团处理", BELTETRA.Core.Tools.LogMessageType.Error);
                throw;
            }
        }

        //是否成团处理
        public ActionResult SaveTeamIsLock(string teamCode, int? teamState)
        {
            try
            {
                // The new state is saved first; the returned model supplies the product name and
                // route type for the notice mail.
                var teamModel= _teamPMService.SaveTeamIsLock(new TeamGroupModel() { TramNum = teamCode, TramState = teamState });
                string remark = "";
                int state = 0;  //0 成团 1 不成团
                // teamState 1 is logged as a confirmed group and 3 as a cancelled one; any other
                // value is still recorded, with state 0 and an empty remark.
                if (teamState == 1)
                {
                    remark = "成团处理";
                    state = 0;
                }
                if (teamState == 3)
                {
                    remark = "不成团处理";
                    state = 1;

                    //发送邮件
                    SendMail(teamModel.TramNum, teamModel.ProductName, teamModel.RouteType);

                }

                // Every call adds an operation record; if saving or recording throws, the client
                // gets the failure text instead of an exception.
                _teamPMService.AddTeamOperateRecord(new TeamOperateRecordModel() { TeamNum = teamCode, OpState = state, OperatorContent = remark });
            }
            catch (Exception ex)
            {

                ex.WriteLog("是否成团处理", BELTETRA.Core.Tools.LogMessageType.Error);
                return Content("操作失败！");
            }

            return Content("操作成功！");
        }

        private void SendMail(string teamnum, string product, int? routeType)
        {
            try
            {
                // The route type picks the recipient list; types 1 and 2 share one list, 3 and 4
                // each have their own, and any other value, including null, keeps this default
                // single recipient.
                string sendAddress = "manager@travel.example";  //收件地址
                string mailBody;
                if (routeType == 1 || routeType == 2)
                    sendAddress = "domestic@travel.example,followup@travel.example,sales@travel.example,accounts@travel.example";
                if (routeType == 3)
                    sendAddress = "shortline@travel.example,followup@travel.example,sales@travel.example,accounts@travel.example";
                if (routeType == 4)
                    sendAddress = "longline@travel.example,followup@travel.example,sales@travel.example,accounts@travel.example";

                // The team number, product name and current user's name are HTML-encoded because
                // they are inserted into an HTML mail body.
                mailBody = string.Format(@"各位同事 大家好！<br /><br />团号：{0}  线路名称：{1}的团<br /><br />产品经理{2}已做了不成团操作。<br />", HttpUtility.HtmlEncode(teamnum), HttpUtility.HtmlEncode(product), HttpUtility.HtmlEncode(GlobalContext.Current.UserInfo.Name));

                BELTETRA.Message.SendMail.SendMailnew(sendAddress, mailBody, null, "不成团通知！");
            }
            catch (Exception ex)
            {
                ex.WriteErrorLog();
            }

        }

        //外拼处理
        public ActionResult SaveLoading(string teamCode, string remark)
        {
            ActionResult result;
            try
            {
                // Stores the outside pooling remark, then adds an operation record with OpState 2
                // and re-renders the team's order list.
                _teamPMService.AddLoading(new TeamGroupModel() { TramNum = teamCode, Remark = remark });
                _teamPMService.AddTeamOperateRecord(new TeamOperateRecordModel() { TeamNum = teamCode, OpState = 2, OperatorContent = "外拼处理" });
                // Calls the paging action directly with a model that sets only the team number;
                // any exception there is caught below and turned into the failure text.
                result = QueryTeamOrderPage(new TeamPMQModel() { TeamGroupModel = new TeamGroupModel() { TramNum = teamCode } });
            }
            catch (Exception ex)
            {
                ex.WriteLog("外拼", BELTETRA.Core.Tools.LogMessageType.Error);
                result = Content("操作失败！");
            }
            return result;

        }

        //查询固定成本
        public ActionResult ModifyAddTeamSub(string code)
        {
            TeamCheckQModel model;
            ActionResult ac;
            try
            {
                model = new TeamCheckQModel();
                // Loads the fixed cost resources for the group code given.
                model.ResourceList = _teamCheckService.GetResourceFixList(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                model.VtResourceCheckModel = new VtResourceCheckModel();
                // Picks the first resource whose ResourcesType is 8, or null if there is none, as
                // the model the add form is filled from.
                model.VtResourceCheckModel = model.ResourceList.Where(a => a.ResourcesType == 8).FirstOrDefault();
                ac = View("../Group/TeamPM/TeamOrderSubCAdd", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("查询固定成本", BELTETRA.Core.Tools.LogMessageType.Error);
                throw ex;
            }
            return ac;
        }

        //添加单条团成本
        public ActionResult AddTeamResource(TeamCheckQModel model)
        {
            // No try block here, so service errors reach the caller; model.TeamGroupModel.TramNum
            // must be posted so the refreshed list below can be loaded.
            _teamCheckService.AddTeamResource(model.VtResourceCheckModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            return SeachTeamResource(model.TeamGroupModel.TramNum);
        }
        //查询非固定成本
        public ActionResult SeachTeamResource(string code)
        {
            try
            {
                TeamCheckQModel model = new TeamCheckQModel();
                // Returns the group's non-fixed cost items for the list view; add and delete both
                // end by calling this to redraw the list.
                model.TeamResourceList = _teamCheckService.GetTeamResourceList(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View("../Group/TeamPM/TeamOrderSubCList", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("查询非固定成本", BELTETRA.Core.Tools.LogMessageType.Error);
                throw ex;
            }
        }

        //删除非固定成本
        public ActionResult DeleteTeamResource(string code, string tramNum)
        {
            try
            {
                // code names the cost item to delete, while tramNum names the group whose list is
                // shown again afterwards.
                _teamCheckService.DeleteTeamResource(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return SeachTeamResource(tramNum);
            }
            catch (Exception ex)
            {
                ex.WriteLog("删除非固定成本", BELTETRA.Core.Tools.LogMessageType.Error);
                throw ex;
            }
        }

        /// <summary>
        /// Fills ViewData["TeamSupplierNameList"] for a supplier drop-down; it must run before the
        /// view that reads it is rendered.
        /// </summary>
        public void Initsource(List<VtResourceCheckModel> list)  //供应商Name
        {
            List<SelectListItem> itemlist = new List<SelectListItem>();
            // The first entry is a placeholder with an empty value, so a form that leaves it
            // selected posts an empty supplier code.
            SelectListItem item = new SelectListItem { Value = "", Text = "--请选择--" };
            itemlist.Add(item);
            foreach (var model in list)
            {
                item = new SelectListItem { Value = model.SupplierCode, Text = model.SupplierName };
                itemlist.Add(item);
            }
            ViewData["TeamSupplierNameList"] = itemlist;
        }


    }
}
