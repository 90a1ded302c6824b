/*
 * Serves the group-tour operations screens for one team code. It gathers the team header, order
 * page, leaders and travellers through TeamOPManagerService, and every lookup passes the mapped
 * ~/XMLDocument/Dictionary.xml path so the service can resolve coded values. Print actions rebuild
 * their view models from query-string values or stream stored notice files back to the browser.
 * Upload actions store Word files on the document server, record the notice, and move the order to
 * its next state. The list-printing actions share the session keys "chkList", "chkTeam" and
 * "OrderCode", so ToGangAo, ToChuJing or SaveVirtualTraveller must run before PrintChuJing can
 * reuse a cached traveller list.
 */
#region
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using BELTETRA.NewModels.Model;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation.GroupQModel;
using BELTETRA.Core;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.Biz;
using BELTETRA.Core.Tools;
using BELTETRA.Biz.VacationProxy;
using BELTETRA.Biz.Vacation.OrderManager;
using BELTETRA.Biz.Vacation.GroupManager;
using BELTETRA.Biz.Vacation.GroupManager.MangerService;
using BELTETRA.Biz.Vacation.ManagerService;
#endregion
namespace Vacation.Controllers
{
    /// <summary>
    /// MVC controller for team operations. Every action works through the service instances built
    /// in the constructor, and most views are addressed by explicit paths under
    /// /Views/Group/TeamOperation.
    /// </summary>
    [Serializable]
    public class TeamOperationController : BELTETRA.Web.MVC.Controllers.BaseController
    {
        #region 私有成员
        /// <summary>
        /// Main data service for team, order, leader, traveller and notice data. Every lookup
        /// method here is called with the Dictionary.xml path as an argument.
        /// </summary>
        private TeamOPManagerService _teamOPService;
        private VtMainOrder _SerOrder;
        /// <summary>
        /// After a clustering notice or tour notice is saved, this service appends an entry to the
        /// order's history.
        /// </summary>
        private VtOrdersRecordService _SerOrderRecord;
        /// <summary>
        /// Used by ToChuJing to read the team's first group row, which supplies the route name and
        /// the departure date.
        /// </summary>
        private TeamGroupService _SerGroupService;
        public OnLineProductLineManagerService _service;
        /// <summary>
        /// Reads and inserts the stored guide-tour HTML for each team code in GetGuideTours.
        /// </summary>
        private GuideToursService _GuideService;
        public OnLineProductLineManagerService _onLineservice;
        #endregion
        #region 私有构造
        /// <summary>
        /// Creates fresh service instances for each controller instance, and MVC creates a new
        /// controller for each request. Nothing is injected, so these services share no state
        /// between requests.
        /// </summary>
        public TeamOperationController()
        {
            _teamOPService = new TeamOPManagerService();
            _SerOrder = new VtMainOrder();
            _SerOrderRecord = new VtOrdersRecordService();
            _SerGroupService = new TeamGroupService();
            _GuideService = new GuideToursService();
            _onLineservice = new OnLineProductLineManagerService();
        } 
        #endregion
        #region 方法
        /// <summary>
        /// 获取TeamOperationModel
        /// </summary>
        /// <param name="teamCode"></param>
        /// <returns></returns>
        public TeamOperationQModel GetQModel(string teamCode)
        {
            // Makes four service calls for the same team code. The order list is fixed at page 1
            // with 5 rows, the same page size QueryTeamOrderPage uses. The traveller lookup passes
            // flag 1, where PrintGangAo passes 0.
            var qmodel =new TeamOperationQModel()
            {
                TeamGroupModel = _teamOPService.GetTeamModel(new TeamGroupModel() { TramNum = teamCode }
                                                      ,Server.MapPath("~/XMLDocument/Dictionary.xml")),
                OrderListPage = _teamOPService.GetTeamOrderList(new TeamGroupModel() { TramNum = teamCode }
                                                      , Server.MapPath("~/XMLDocument/Dictionary.xml"), 1, 5),
                TeamLeaderList = _teamOPService.GetTeamLeaderList(new TeamGroupModel() { TramNum = teamCode }
                                                    , Server.MapPath("~/XMLDocument/Dictionary.xml")),
                TravellerList=_teamOPService.GetTraveller(teamCode,Server.MapPath("~/XMLDocument/Dictionary.xml"),1),
                   
            };
            // The team's Leader field is overwritten with the number of leaders as text; two
            // leaders give "2". The leader list must therefore be non-null.
            qmodel.TeamGroupModel.Leader = qmodel.TeamLeaderList.Count.ToString(); 
            return qmodel;
        }

        #region 经营 出团文件打印
        /// <summary>
        /// Looks up the stored clustering-notice location for the code and opens it with WebClient,
        /// so the location can be an http or file URL. The "application/save" content type makes
        /// the browser download it, and the URL-encoded full path is used as the download name.
        /// </summary>
        public ActionResult PrintZTGroup(string code)
        {
            BELTETRA.Biz.Vacation.GroupManager.TeamInGroupNoticeService tig = new BELTETRA.Biz.Vacation.GroupManager.TeamInGroupNoticeService();
            string path = tig.GetPath(code);
            System.Net.WebClient wc = new System.Net.WebClient();
            System.IO.Stream inStream = wc.OpenRead(path);
            return File(inStream, "application/save", Url.Encode(path));
        }

        /// <summary>
        /// Works like PrintZTGroup, but the out-group notice model supplies both the file location
        /// and a separate display file name.
        /// </summary>
        public ActionResult PrintOutGroup(string code)
        {
            BELTETRA.Biz.Vacation.GroupManager.TeamOutGroupNoticeService tig = new BELTETRA.Biz.Vacation.GroupManager.TeamOutGroupNoticeService();
            BELTETRA.NewModels.Model.Vacation.TeamOutGroupNoticeModel notice = tig.GetPath(code);
            System.Net.WebClient wc = new System.Net.WebClient();
            System.IO.Stream inStream = wc.OpenRead(notice.FilePath);
            return File(inStream, "application/save", Url.Encode(notice.FileName));
        }

        /// <summary>
        /// Downloads the balance bill stored with the out-group notice. When no balance file was
        /// uploaded, the action returns a plain text message instead of a file.
        /// </summary>
        public ActionResult BalanceBilling(string code)
        {
            BELTETRA.Biz.Vacation.GroupManager.TeamOutGroupNoticeService tig = new BELTETRA.Biz.Vacation.GroupManager.TeamOutGroupNoticeService();
            BELTETRA.NewModels.Model.Vacation.TeamOutGroupNoticeModel notice = tig.GetPath(code);
            if (notice.BalanceFilePath.IsNullOrEmpty())
            {
                return Content("此订单无出团余款账单！");
            }
            System.Net.WebClient wc = new System.Net.WebClient();
            System.IO.Stream inStream = wc.OpenRead(notice.BalanceFilePath);
            return File(inStream, "application/save", Url.Encode(notice.BalanceFileName));
        }
        #endregion
        /// <summary>
        /// 打印单程劵
        /// </summary>
        /// <param name="OrdersCode">订单号</param>
        /// <param name="LinkManName">联系人</param>
        /// <param name="TeamNum">团号</param>
        /// <param name="PeopleCount">购买人数</param>
        /// <param name="TotalAccounts">结算价</param>
        /// <param name="FrontMoney">首期款</param>
        /// <param name="ProductName">产品名称</param>
        /// <param name="Debt">是否款</param>
        /// <param name="CTotalAccounts">结算总额(大写)</param>
        /// <param name="MakeDate"></param>
        /// <param name="LeaveDate"></param>
        /// <param name="TotalPaid"></param>
        /// <param name="DistributorName"></param>
        /// <param name="ProductCode"></param>
        /// <param name="TramName">团名</param>
        /// <returns></returns>
        public ActionResult PrintSingleTrip(string OrdersCode, string LinkManName, string TeamNum, string PeopleCount, string TotalAccounts, string FrontMoney, string ProductName, string Debt, string CTotalAccounts, string MakeDate, string LeaveDate, string TotalPaid, string DistributorName, string ProductCode, string TramName)
        {
            // Builds the whole print model from query-string arguments; nothing except the product
            // info is reloaded. Convert.ToDecimal turns a missing amount into 0 and throws
            // FormatException on non-numeric text.
            TeamOperationQModel model = new TeamOperationQModel();
            // The free-text fields are URL-decoded because the caller encodes them. Order code,
            // team number and head count are taken exactly as received.
            model.OrdersModel = new VtOrdersModel() { OrdersCode = OrdersCode, LinkManName = Server.UrlDecode(LinkManName), TeamNum = TeamNum, PeopleCount = PeopleCount, TotalAccounts = Convert.ToDecimal(TotalAccounts), FrontMoney = Convert.ToDecimal(FrontMoney), TotalPaid = Convert.ToDecimal(TotalPaid), DistributorName = Server.UrlDecode(DistributorName) };
            // The product info is loaded only to choose the print template further down.
            model.HotInformationModel = _teamOPService.GetProductInfo(ProductCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            model.TeamGroupModel = new TeamGroupModel() { TramName = Server.UrlDecode(TramName) };
            model.ProductName = Server.UrlDecode(ProductName);
            model.Debt = Debt;
            // On the QModel, TotalAccounts carries the amount in words (CTotalAccounts). The
            // numeric settlement amount lives on OrdersModel.TotalAccounts.
            model.TotalAccounts = CTotalAccounts;
            // Convert.ToDateTime turns a missing MakeDate into DateTime.MinValue ("0001-01-01
            // 00:00:00") and throws on unparseable text.
            model.MakeDate = Convert.ToDateTime(MakeDate).ToString("yyyy-MM-dd HH:mm:ss");
            // Only a null LeaveDate becomes an empty string. An empty string still reaches
            // Convert.ToDateTime and throws FormatException.
            model.LeaveDate = LeaveDate == null ? "" : Convert.ToDateTime(LeaveDate).ToString("yyyy-MM-dd");
            model.ProductCode = ProductCode;
            // Product type 1 selects the Inland template and type 2 the Long template. Any other
            // value, including 0, falls back to the generic PrintSingleTrip view.
            if (model.HotInformationModel.ProductType == 1)
            {
                return View("/Views/Group/TeamOperation/PrintSingleTripInland.aspx", model);
            }
            else if (model.HotInformationModel.ProductType == 2)
            {
                return View("/Views/Group/TeamOperation/PrintSingleTripLong.aspx", model);
            }
            return View("/Views/Group/TeamOperation/PrintSingleTrip.aspx", model);
        }
        /// <summary>
        /// 打印成团通知书
        /// </summary>
        /// <param name="OrdersCode">订单号</param>
        /// <param name="LinkManName">联系人</param>
        /// <param name="TeamNum">团号</param>
        /// <param name="PeopleCount">购买人数</param>
        /// <param name="TotalAccounts">结算价</param>
        /// <param name="FrontMoney">首期款</param>
        /// <param name="ProductName">产品名称</param>
        /// <param name="Debt">是否款</param>
        /// <param name="CTotalAccounts">结算总额(大写)</param>
        /// <param name="MakeDate"></param>
        /// <param name="LeaveDate"></param>
        /// <param name="TotalPaid"></param>
        /// <param name="DistributorName"></param>
        /// <param name="ProductCode"></param>
        /// <param name="TramName">团名</param>
        /// <returns></returns>
        public ActionResult PrintClustering(string OrdersCode, string LinkManName, string TeamNum, string PeopleCount, string TotalAccounts, string FrontMoney, string ProductName, string Debt, string CTotalAccounts, string MakeDate, string LeaveDate, string TotalPaid, string DistributorName, string ProductCode, string TramName)
        {
            // Builds the same query-string model as PrintSingleTrip, but does not look up the
            // product, and always renders the clustering-notice template.
            TeamOperationQModel model = new TeamOperationQModel();
            model.OrdersModel = new VtOrdersModel() { OrdersCode = OrdersCode, LinkManName = Server.UrlDecode(LinkManName), TeamNum = TeamNum, PeopleCount = PeopleCount, TotalAccounts = Convert.ToDecimal(TotalAccounts), FrontMoney = Convert.ToDecimal(FrontMoney), TotalPaid = Convert.ToDecimal(TotalPaid), DistributorName = Server.UrlDecode(DistributorName) };
            model.TeamGroupModel = new TeamGroupModel() { TramName = Server.UrlDecode(TramName) };
            model.ProductName = Server.UrlDecode(ProductName);
            model.Debt = Debt;
            model.TotalAccounts = CTotalAccounts;
            model.MakeDate = Convert.ToDateTime(MakeDate).ToString("yyyy-MM-dd HH:mm:ss");
            model.LeaveDate = LeaveDate == null ? "" : Convert.ToDateTime(LeaveDate).ToString("yyyy-MM-dd");
            model.ProductCode = ProductCode;
            return View("/Views/Group/TeamOperation/PrintClustering.aspx", model);
        }
        /// <summary>
        /// 打印账单
        /// </summary>
        /// <param name="OrdersCode">订单号</param>
        /// <param name="LinkManName">联系人</param>
        /// <param name="TeamNum">团号</param>
        /// <param name="PeopleCount">购买人数</param>
        /// <param name="TotalAccounts">结算价</param>
        /// <param name="FrontMoney">首期款</param>
        /// <param name="ProductName">产品名称</param>
        /// <param name="Debt">是否款</param>
        /// <param name="CTotalAccounts">结算总额(大写)</param>
        /// <param name="MakeDate"></param>
        /// <param name="LeaveDate"></param>
        /// <param name="TotalPaid"></param>
        /// <param name="DistributorName"></param>
        /// <param name="ProductCode"></param>
        /// <param name="TramName">团名</param>
        /// <returns></returns>
        public ActionResult PrintBill(string OrdersCode, string LinkManName, string TeamNum, string PeopleCount, string TotalAccounts, string FrontMoney, string ProductName, string Debt, string CTotalAccounts, string MakeDate, string LeaveDate, string TotalPaid, string DistributorName, string ProductCode, string TramName, string PayTimeDays) {
            // Same model construction as PrintClustering, plus a payment deadline for the bill
            // view.
            TeamOperationQModel model = new TeamOperationQModel();
            model.OrdersModel = new VtOrdersModel() { OrdersCode = OrdersCode, LinkManName = Server.UrlDecode(LinkManName), TeamNum = TeamNum, PeopleCount = PeopleCount, TotalAccounts = Convert.ToDecimal(TotalAccounts), FrontMoney = Convert.ToDecimal(FrontMoney), TotalPaid = Convert.ToDecimal(TotalPaid), DistributorName = Server.UrlDecode(DistributorName) };
            model.TeamGroupModel = new TeamGroupModel() { TramName = Server.UrlDecode(TramName) };
            model.ProductName = Server.UrlDecode(ProductName);
            model.Debt = Debt;
            // Despite its name, PayTimeDays is parsed as a full date/time. A missing value gives
            // DateTime.MinValue, and text that is not a date throws.
            model.PayTime = Convert.ToDateTime(PayTimeDays);
            model.TotalAccounts = CTotalAccounts;
            model.MakeDate = Convert.ToDateTime(MakeDate).ToString("yyyy-MM-dd HH:mm:ss");
            model.LeaveDate = LeaveDate == null ? "" : Convert.ToDateTime(LeaveDate).ToString("yyyy-MM-dd");
            model.ProductCode = ProductCode;
            return View("/Views/Group/TeamOperation/PrintBill.aspx", model);
        }

        public ActionResult PrintSingleTrip2()
        {
            // Renders the test page with no model.
            return View("/Views/Group/TeamOperation/test.aspx");
        }
        /// <summary>
        /// 获取TeamModel
        /// </summary>
        /// <param name="teamCode"></param>
        /// <returns></returns>
        public ActionResult QueryTeamModel(string teamCode)
        {
            try
            {
                // InitData puts the certificate-type dropdown into ViewData, which the team page
                // needs for its leader form. A null teamCode skips the rest and renders the
                // default view.
                InitData();//访问页面前执行一次
                if (teamCode != null)
                {
                    var model=GetQModel(teamCode);
                    // Makes sure a guide-tour record and its generated HTML page exist for this
                    // team before the page that links to them is shown.
                    GetGuideTours(teamCode, model.TeamGroupModel.ProductCode);
                    // ViewData["URL"] holds a complete onclick attribute that opens the ToGangAo
                    // dialog at 700x600. The team code is URL-encoded so it can sit inside the
                    // query string.
                    ViewData.Add("URL", "onclick=\"JqueryDialog.Open($(\"#group\"),'港澳名单打印', '/TeamOperation/ToGangAo?teamCode=" + Url.Encode(teamCode) + "', 700, 600);\"");
                    // Route types 3 and 4 replace the attribute with one that opens ToChuJing
                    // instead. All other route types keep the ToGangAo dialog.
                    if (model.TeamGroupModel.RouteType == 3 || model.TeamGroupModel.RouteType == 4)
                        ViewData["URL"] = "onclick=\"JqueryDialog.Open($('#group'),'出境名单打印', '/TeamOperation/ToChuJing?teamCode=" + Url.Encode(teamCode) + "', 700,600);\"";
                    return View("../Group/TeamOperation/TeamOperation", model);
                }
            }
            catch (Exception ex)
            {
                // Logs with an "OP" context label, then rethrows with `throw;`, which keeps the
                // original stack trace.
                ex.WriteLog("OP：查询团信息", LogMessageType.Error);
                throw;
            }
            return View();
        }
        #region 名单打印
        /// <summary>
        /// 港澳名单打印
        /// </summary>
        /// <param name="teamCode"></param>
        /// <returns></returns>
        public ActionResult PrintGangAo(string teamCode)
        {
            // Starts from the full team model, then replaces two lists. The travellers are
            // reloaded with flag 0 instead of GetQModel's 1, and the leaders come from the
            // overload that takes the team code as a string.
            var model = GetQModel(teamCode);
            model.TravellerList = _teamOPService.GetTraveller(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"), 0);
            model.TeamLeaderList = _teamOPService.GetTeamLeaderList(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            return View("/Views/Group/TeamOperation/PrintGangAo.aspx", model);
        }
        /// <summary>
        /// 出境通用
        /// </summary>
        /// <param name="teamCode"></param>
        /// <returns></returns>
        public ActionResult PrintChuJing(string teamCode)
        {
            TeamOperationQModel qModel = new TeamOperationQModel();
            // The cache is rebuilt when nothing is cached yet or when the cached list belongs to a
            // different team. Otherwise the session list is kept, including one replaced by
            // SaveVirtualTraveller.
            if (Session["chkList"] == null || (Session["chkTeam"] as string) != teamCode)
            {
                // The fresh list is stored with its team code so that the next request for the
                // same team takes the cached branch.
                qModel.TravellerList = _teamOPService.GetTraveller(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"), 1);
                Session["chkList"] = qModel.TravellerList;
                Session["chkTeam"] = teamCode;
            }
            else
            {
                //重新获取有可能修改过的Traveller
                qModel.TravellerList = Session["chkList"] as List<VtTravellerModel>;
                // TeamLeaderList is filled only in this cached branch. On a fresh load it keeps
                // the value of a new TeamOperationQModel.
                qModel.TeamLeaderList = _teamOPService.GetTeamLeaderList(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            }
            return View("/Views/Group/TeamOperation/PrintChuJing.aspx", qModel);
        }
        /// <summary>
        /// Wraps the service's name-based traveller lookup in a model whose other fields are left
        /// at their defaults.
        /// </summary>
        public TeamOperationQModel GetVtTravellerModelList(string teamCode)
        {
            return new TeamOperationQModel()
            {
                TravellerList = _teamOPService.GetTravellerByName(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml")),
            };
        }
        /// <summary>
        /// 去港澳名单的Session值
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult ToGangAo(string teamCode)
        {
            // Collects head counts into a Hashtable that the dialog reads from ViewData["DATA"].
            Hashtable ht = new Hashtable();
            TeamOperationQModel qModel = GetQModel(teamCode);

            // Replaces the session cache when a stored order code differs from the first
            // traveller's order code (an empty list compares as ""), or when nothing is cached. A
            // cached list with no stored OrderCode is kept.
            if ((Session["OrderCode"] != null && Session["OrderCode"].ToString() != (qModel.TravellerList.Select(a => a.OrdersCode).FirstOrDefault() ?? "")) || Session["chkList"] == null)
            {
                Session["chkList"] = qModel.TravellerList;
                // Stores the first traveller's order code, which the next request uses to detect a
                // change. chkTeam is also set so that PrintChuJing treats this list as belonging
                // to this team.
                Session["OrderCode"] = qModel.TravellerList.Select(a => a.OrdersCode).FirstOrDefault() ?? "";
                Session["chkTeam"] = teamCode;
            }
            //重新获取有可能修改过的Traveller
            List<VtTravellerModel> travel = Session["chkList"] as List<VtTravellerModel>;
            // Count is the number of cached travellers. ManCount counts sex code 0 and MenCount
            // counts sex code 1; any other code is left out of both.
            ht.Add("Count", travel.Count);
            ht.Add("ManCount", travel.FindAll(a => a.TravellerSex == 0).Count);
            ht.Add("MenCount", travel.FindAll(a => a.TravellerSex == 1).Count);
            if (travel != null && travel.Count > 0)
            {
                // Leaders are added only when at least one traveller is cached. Count adds every
                // leader, but the two sex counts look only at the first ten leaders through
                // ToPagedList(1, 10); with 12 leaders, Count grows by 12 while the sex counts see
                // 10.
                ht["Count"] = Convert.ToInt32(ht["Count"]) + qModel.TeamLeaderList.Count;
                ht["ManCount"] = Convert.ToInt32(ht["ManCount"]) + qModel.TeamLeaderList.ToPagedList(1, 10).FindAll(a => a.Sex == 0).Count;
                ht["MenCount"] = Convert.ToInt32(ht["MenCount"]) + qModel.TeamLeaderList.ToPagedList(1, 10).FindAll(a => a.Sex == 1).Count;
            }
            ViewData.Add("DATA", ht);

            // The dialog's model comes from a second GetQModel call, not from qModel, so the team
            // data is fetched twice.
            return View("../Group/TeamOperation/ToGangAo", GetQModel(teamCode));
        }
        /// <summary>
        /// 去出境打印名单的Session值
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult ToChuJing(string teamCode)
        {
            // Asks for page 1 with page size 1 and takes the single row, so the team must exist.
            // LeaveDate must also have a value, because its .Value is read below.
            TeamGroupModel model = _SerGroupService.GetTeamGroupPage(new TeamGroupModel() { TramNum = teamCode }, 1, 1)[0];
            Hashtable ht = new Hashtable();
            ht.Add("Line", model.ProductName);//线路
            // The departure date is built from unpadded Year, Month and Day values joined by the
            // literal date suffixes, with no culture formatting.
            ht.Add("LeaveDate", model.LeaveDate.Value.Year + "年" + model.LeaveDate.Value.Month + "月" + model.LeaveDate.Value.Day + "日");//出发时间
            TeamOperationQModel qModel = GetQModel(teamCode);

            // Uses the same session-refresh rule as ToGangAo, comparing the cached order code with
            // the first traveller's order code.
            if ((Session["OrderCode"] != null && Session["OrderCode"].ToString() != (qModel.TravellerList.Select(a => a.OrdersCode).FirstOrDefault() ?? "")) || Session["chkList"] == null)
            {
                Session["chkList"] = qModel.TravellerList;
                Session["OrderCode"] = qModel.TravellerList.Select(a => a.OrdersCode).FirstOrDefault() ?? "";
                Session["chkTeam"] = teamCode;
            }
            //重新获取有可能修改过的Traveller
            List<VtTravellerModel> travel = Session["chkList"] as List<VtTravellerModel>;
            // Counting matches ToGangAo: sex codes 0 and 1 come from the cached travellers, and
            // leaders are added only when travellers exist.
            ht.Add("Count", travel.Count);//总人数
            ht.Add("ManCount", travel.FindAll(a => a.TravellerSex == 0).Count);
            ht.Add("MenCount", travel.FindAll(a => a.TravellerSex == 1).Count);
            if (travel != null && travel.Count > 0)
            {            
                ht["Count"] = Convert.ToInt32(ht["Count"]) + qModel.TeamLeaderList.Count;
                ht["ManCount"] = Convert.ToInt32(ht["ManCount"]) + qModel.TeamLeaderList.ToPagedList(1, 10).FindAll(a => a.Sex == 0).Count;
                ht["MenCount"] = Convert.ToInt32(ht["MenCount"]) + qModel.TeamLeaderList.ToPagedList(1, 10).FindAll(a => a.Sex == 1).Count;
            }
            ViewData.Add("DATA", ht);
            // Unlike ToGangAo, this dialog reuses the model it already loaded.
            return View("../Group/TeamOperation/ToChuJing", qModel);
        }
        #endregion
        /// <summary>
        /// 获取团列表
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public ActionResult QueryTeamOrderPage(TeamOperationQModel qmodel)
        {
            try
            {
                // The requested page index is kept in session for later team-order additions, so
                // this write must happen before the lookup below.
                Session["PagedIndexOrder"] = qmodel.PagedSetting.PagedIndex; //团订单数据更新，放到Session中，供新增团订单使用
                // Reloads only the requested page of orders, with the page size fixed at 5.
                qmodel.OrderListPage = _teamOPService.GetTeamOrderList(new TeamGroupModel() { TramNum = qmodel.TeamGroupModel.TramNum }
                                                      , Server.MapPath("~/XMLDocument/Dictionary.xml"), qmodel.PagedSetting.PagedIndex, 5);
                // The team header is reloaded from TramNum alone, so nothing else posted in
                // TeamGroupModel reaches the view.
                qmodel.TeamGroupModel = _teamOPService.GetTeamModel(new TeamGroupModel() { TramNum = qmodel.TeamGroupModel.TramNum }
                                                      , Server.MapPath("~/XMLDocument/Dictionary.xml"));

                return View("../Group/TeamOperation/OrderList", qmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("OP:团的订单列表分页查询", LogMessageType.Error);
                throw;
            }
        }

        /// <summary>
        /// 获取TeamModelDetail
        /// </summary>
        /// <param name="teamCode"></param>
        /// <returns></returns>
        public ActionResult QueryTeamModelDetail(string teamCode)
        {
            try
            {
                // Prepares the certificate-type dropdown, as QueryTeamModel does. This detail view
                // skips the guide-tour generation and the dialog-link setup.
                InitData();//访问页面前执行一次
                if (teamCode != null)
                {
                    var model = GetQModel(teamCode);
                    return View("../Group/TeamOperation/TeamOperationDetail", model);
                }
            }
            catch (Exception ex)
            {
                ex.WriteLog("OP：查询团信息", LogMessageType.Error);
                throw;
            }
            return View();
        }
        /// <summary>
        /// 获取团列表
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public ActionResult QueryTeamOrderPageDetail(TeamOperationQModel qmodel)
        {
            // Same reload as QueryTeamOrderPage, but it renders the detail list and does not
            // record the page index in session.
            try
            {
                qmodel.OrderListPage = _teamOPService.GetTeamOrderList(new TeamGroupModel() { TramNum = qmodel.TeamGroupModel.TramNum }
                                                      , Server.MapPath("~/XMLDocument/Dictionary.xml"), qmodel.PagedSetting.PagedIndex, 5);
                qmodel.TeamGroupModel = _teamOPService.GetTeamModel(new TeamGroupModel() { TramNum = qmodel.TeamGroupModel.TramNum }
                                                      , Server.MapPath("~/XMLDocument/Dictionary.xml"));

                return View("../Group/TeamOperation/OrderListDetail", qmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("OP:团的订单列表分页查询", LogMessageType.Error);
                throw;
            }
        }

        /// <summary>
        /// 查询领队
        /// </summary>
        /// <returns></returns>
        public ActionResult QueryLeader(TeamOperationQModel qModel)
        {
            try
            {
                // A request with no filter posted gets an empty filter, so the IsValid assignment
                // below cannot hit a null.
                if (qModel.HotLeaderModel == null)
                    qModel.HotLeaderModel = new HotLeaderModel();
                // Any IsValid value posted by the client is overwritten before the query runs.
                qModel.HotLeaderModel.IsValid = 1; //查找有效领队
                // Page index and page size both come from the posted PagedSetting, unlike the team
                // order lists, which fix the size at 5.
                TeamOperationQModel temp = new TeamOperationQModel()
                {
                    HotLeaderList = _teamOPService.GetLeaderList(qModel.HotLeaderModel
                                                          , Server.MapPath("~/XMLDocument/Dictionary.xml")
                                                          , qModel.PagedSetting.PagedIndex
                                                          , qModel.PagedSetting.PagedSize)
                };
                return View("../Group/TeamOperation/LeaderList", temp);
            }
            catch (Exception ex)
            {
                ex.WriteLog("OP:查询领队", LogMessageType.Error);
                throw ex;
            }
        }

        /// <summary>
        /// 查询团领队
        /// </summary>
        /// <returns></returns>
        public ActionResult QueryTeamLeader(string teamCode)
        {
            try
            {
                // Renders the leader list partial for the team. UpdateTeamLeader and
                // DeleteTeamLeader also return it to refresh the list after a change.
                TeamOperationQModel temp = new TeamOperationQModel()
                {
                    TeamLeaderList = _teamOPService.GetTeamLeaderList(new TeamGroupModel() { TramNum = teamCode }
                                                          , Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                return View("../Group/TeamOperation/TeamLeaderList", temp);
            }
            catch (Exception ex)
            {
                ex.WriteLog("OP:团的订单列表分页查询", LogMessageType.Error);
                throw;
            }
        }

        /// <summary>
        /// 查询领队/修改团时，初始化证件类型
        /// </summary>
        private void InitData()
        {
            // InitData is called by the pages that show the leader form.
            string XMLPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools xt = new XMLTools(XMLPath);
            List<SelectListItem> cardTypeList = new List<SelectListItem>();
            // The first option has an empty value, so a form left on it posts no certificate type.
            SelectListItem item = new SelectListItem() { Value = "", Text = "--请选择--" };
            IList<SysDictionary> cardTypes = xt.GetDictionaryList("CardType");
            cardTypeList.Add(item);
            // Adds one option per CardType dictionary entry, in dictionary order, using the entry
            // key as the value and its text as the label.
            foreach (var code in cardTypes)
            {
                item = new SelectListItem() { Value = code.Key, Text = code.Value };
                cardTypeList.Add(item);
            }
            ViewData["LeaderPapersTypeList"] = cardTypeList;
        }
        /// <summary>
        /// 添加团领队
        /// </summary>
        /// <returns></returns>
        public ActionResult AddTeamLeader(TeamOperationQModel qModel)
        {
            try
            {
                // Returns the JSON string "success" or "Fail". Json() is called without AllowGet,
                // so MVC refuses to return the JSON result for GET requests.
                _teamOPService.AddTeamLeaderInfo(qModel);
                return Json("success");
            }
            catch (Exception ex)
            {
                ex.WriteLog("团领队插入", LogMessageType.Error);
                return Json("Fail");
            }
        }

        /// <summary>
        /// 更新团领队
        /// </summary>
        /// <returns></returns>
        public ActionResult UpdateTeamLeader(TeamOperationQModel model)
        {
            try
            {
                // After the update, the leader list is reloaded for the team number carried on the
                // posted leader model, which must therefore be present.
                _teamOPService.UpdateTeamLeader(model);
                return QueryTeamLeader(model.TeamLeaderModel.TeamNum);
            }
            catch (Exception ex)
            {
                ex.WriteLog("团领队修改", LogMessageType.Error);
                return Json("Fail");
            }
        }

        /// <summary>
        /// 修改团领队页面初始化
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActionResult ModifyTeamLeader(string code)
        {
            try
            {
                // Fills the dropdown before the leader and passport lookups. Both lookups use the
                // same code, the leader's own code.
                InitData();
                var qmodel = new TeamOperationQModel();
                qmodel.TeamLeaderModel = _teamOPService.GetTeamLeader(code);
                qmodel.TravellerPassport = _teamOPService.GetPassportModel(code);
                return View("../Group/TeamOperation/TeamLeaderUpdate", qmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("团领队修改页面初始化", LogMessageType.Error);
                return Json("Fail");
            }
        }
        /// <summary>
        /// 删除团领队
        /// </summary>
        /// <returns></returns>
        public ActionResult DeleteTeamLeader(string code, string teamnum)
        {
            try
            {
                // Deletes by leader code, then re-renders the list for the team number passed
                // separately by the caller.
                _teamOPService.DeleteTeamLeader(code);
                return QueryTeamLeader(teamnum);
            }
            catch (Exception ex)
            {
                ex.WriteLog("删除团领队", LogMessageType.Error);
                return Json("Fail");
            }
        }

        /// <summary>
        /// 领队签证查看
        /// </summary>
        /// <param name="teamCode"></param>
        /// <param name="leaderCode"></param>
        /// <returns></returns>
        public ActionResult QueryLeaderVisa(string teamCode, string leaderCode, string leaderName)
        {
            try
            {
                // The visa list is filtered by both team and leader. The leader model is rebuilt
                // from the arguments so the view can post them back to the add and delete actions.
                TeamOperationQModel qModel = new TeamOperationQModel()
                {
                    VtResourceCheckVisaList = _teamOPService.VtResourceCheckVisa(teamCode, leaderCode),
                    TeamLeaderModel = new TeamLeaderModel() { LeaderName = leaderName, TeamLeaderCode = leaderCode, TeamNum = teamCode }
                };
                return View("../Group/TeamOperation/TeamLeaderVisaList", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("OP:团的订单列表分页查询", LogMessageType.Error);
                throw;
            }
        }

        /// <summary>
        /// 添加领队签证资源
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult AddTeamLeaderVisa(TeamOperationQModel qModel)
        {
            try
            {
                // After inserting, the visa list is re-rendered. The team number comes from
                // TeamGroupModel.TramNum and the leader fields from TeamLeaderModel, so the form
                // must post both.
                _teamOPService.AddVtResourceLeaderVisa(qModel);
                return QueryLeaderVisa(qModel.TeamGroupModel.TramNum, qModel.TeamLeaderModel.TeamLeaderCode, qModel.TeamLeaderModel.LeaderName);
            }
            catch (Exception ex)
            {
                ex.WriteLog("添加团领队签证", LogMessageType.Error);
                return Json("Fail");
            }
        }
        /// <summary>
        /// 删除领队签证资源
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult DeleteTeamLeaderVisa(TeamOperationQModel qModel)
        {
            try
            {
                // Deletes the posted visa resource for this leader, then returns the refreshed
                // list, as AddTeamLeaderVisa does.
                _teamOPService.DeleteVtResourceLeaderVisa(qModel.VtResourceCheck, qModel.TeamLeaderModel.TeamLeaderCode);
                return QueryLeaderVisa(qModel.TeamGroupModel.TramNum, qModel.TeamLeaderModel.TeamLeaderCode, qModel.TeamLeaderModel.LeaderName);
            }
            catch (Exception ex)
            {
                ex.WriteLog("删除团领队签证资源", LogMessageType.Error);
                return Json("Fail");
            }
        }



        /// <summary>
        /// 修改成团通知初始化
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActionResult ModifyCreateClustering(string code,string productCode,string leaveDate)
        {
            try
            {
                // The product name comes from the product code and the order from the order code.
                // MakeDate is the database server's date in short-date format, not the web
                // server's clock.
                var qmodel = new TeamOperationQModel()
                {
                    ProductName = _teamOPService.GetProductName(productCode).InformationName,
                    OrdersModel = _teamOPService.GetOrderModel(code, Server.MapPath("~/XMLDocument/Dictionary.xml")),
                    LeaveDate = leaveDate,
                    MakeDate = DBTools.GetSysDate().ToShortDateString()//制作时间是今天
                };
                qmodel.ProductCode = productCode;
                // The balance is the total minus the amount paid, with a null paid amount counted
                // as 0. A total of 5000 with 1200 paid gives "3800".
                qmodel.Debt = (qmodel.OrdersModel.TotalAccounts - (qmodel.OrdersModel.TotalPaid ?? 0)).ToString(); //尾款
                qmodel.TotalAccounts = Rmb.ToCmycurD(qmodel.OrdersModel.TotalAccounts); //结算价格的大写
                // The team model is loaded through the order's own team number, not through any
                // argument of this action.
                qmodel.TeamGroupModel = _teamOPService.GetTeamModelInfo(qmodel.OrdersModel.TeamNum);
                
                return View("../Group/TeamOperation/CreateClustering", qmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("初始化制作成团通知书页面", LogMessageType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 保存成团通知书
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public ActionResult SaveCreateClustering(TeamOperationQModel qmodel)
        {
            // Every path ends by re-rendering ModifyCreateClustering for the same order.
            // ViewData["message"] carries the outcome to that page.
            HttpPostedFileBase uploadFile = Request.Files["fileUpload"];   //添加文件上传
            // A missing file field and an empty file name both fall through to the failure message
            // at the end.
            if (uploadFile != null)
            {
                if (uploadFile.FileName != "")
                {
                    TeamInGroupNoticeModel attach = new TeamInGroupNoticeModel();
                    // SaveFile returns null both for a file that is not .doc/.docx and for a
                    // failed upload, so the "not a Word document" message covers both cases.
                    attach.FilePath = SaveFile(uploadFile);
                    attach.OrdersCode = qmodel.OrdersModel.OrdersCode;
                    if (attach.FilePath == null)
                    {
                        ViewData["message"] = "添加失败。上传的附件不是Word文档。";
                        return ModifyCreateClustering(qmodel.OrdersModel.OrdersCode, qmodel.ProductCode, qmodel.LeaveDate);
                    }
                    try
                    {
                        // Keeps the text after the last '/' of the stored URL;
                        // ".../upload/documents/x_notice.docx" gives "x_notice.docx".
                        attach.FileName = attach.FilePath.Split('/')[attach.FilePath.Split('/').Length - 1];
                        // The writes run in this order: notice row, team operation record, order
                        // state change from 401 to 407, order cleanup, order history entry. No
                        // transaction spans them, so a failure partway leaves the earlier writes
                        // in place.
                        _teamOPService.AddTeamInGroupNotice(attach);
                        _teamOPService.AddTeamOperateRecord(new TeamOperateRecordModel()
                        {
                            TeamNum = qmodel.OrdersModel.TeamNum,
                            OpState = (int)TeamState.DocumentStatus.ChengTuanTongZhi,
                            OperatorContent = "。订单code：" + qmodel.OrdersModel.OrdersCode + "的成团通知书已制作"
                        });
                        ViewData["message"] = "添加成功!";
                        //修改订单状态 订单：已解除（401）→已发送成团通知书（407）
                        new BELTETRA.Biz.VacationProxy.B2CProxy().UpdateOrdersGet(attach.OrdersCode, 0, (int)MainOrders.StateFor401.YiJieChu, (int)MainOrders.StateFor407.YiFaSongCTTongZhiShu);
                        new BELTETRA.Biz.Vacation.OrderManager.VtOrdersGetService().ClearOrderAllGet(attach.OrdersCode);
                        _SerOrderRecord.InsertOrdersRecord(attach.OrdersCode, (int)BELTETRA.NewModels.Model.OrderRecordState.StateType.Order, "制作成团通知书");
                        // Returning through ModifyCreateClustering keeps the message already in
                        // ViewData, because that action only adds its model.
                        return ModifyCreateClustering(qmodel.OrdersModel.OrdersCode, qmodel.ProductCode, qmodel.LeaveDate);
                    }
                    catch (Exception ex)
                    {
                        ex.WriteLog();
                        ViewData["message"] = "添加失败！";
                    }
                }
            }
            // Every path that does not return above ends here, so this message is what the view
            // shows both for missing files and for failures caught above.
            ViewData["message"] = "添加失败。请上传成团通知书！。";
            return ModifyCreateClustering(qmodel.OrdersModel.OrdersCode, qmodel.ProductCode, qmodel.LeaveDate);
        }

        /// <summary>
        /// 修改出团通知初始化
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActionResult ModifyCreateTours(string code, string productCode, string leaveDate)
        {
            // Builds the tour-notice form. Beyond the clustering form, it also loads the product's
            // AdvanceDays, which FinalPayTimeChange later receives back.
            try
            {
                var qmodel = new TeamOperationQModel()
                {
                    OrdersModel = _teamOPService.GetOrderModel(code, Server.MapPath("~/XMLDocument/Dictionary.xml")),
                    LeaveDate = leaveDate,
                    MakeDate = DBTools.GetSysDate().ToShortDateString()//制作时间是今天
                };
                HotInformationModel model = _teamOPService.GetProductName(productCode);
                qmodel.ProductName = model.InformationName;
                qmodel.AdvanceDays = model.AdvanceDays;
                qmodel.TeamGroupModel = _teamOPService.GetTeamModelInfo(qmodel.OrdersModel.TeamNum);
                qmodel.ProductCode = productCode;
                
                // Computed as in ModifyCreateClustering. SaveTours reads this balance back to
                // decide whether a balance bill is required.
                qmodel.Debt = (qmodel.OrdersModel.TotalAccounts - (qmodel.OrdersModel.TotalPaid ?? 0)).ToString();
                qmodel.TotalAccounts = Rmb.ToCmycurD(qmodel.OrdersModel.TotalAccounts); //结算价格的大写
                
                return View("../Group/TeamOperation/CreateTours", qmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("初始化制作出团通知书页面", LogMessageType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 判断最终支付时间
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult FinalPayTimeChange(TeamOperationQModel qModel)
        {
            // The deadline is the departure date minus AdvanceDays. A departure on day 10 with 3
            // advance days gives midnight at the start of day 7.
            DateTime LeaveDate = Convert.ToDateTime(qModel.LeaveDate).AddDays(-qModel.AdvanceDays);//预计出团时间-最晚出团时间，天数
            // The database time is moved forward by PayTimeDays hours. At noon on day 5 with 24
            // hours, this gives noon on day 6, which is before the day 7 deadline, so the answer
            // is "true".
            DateTime Now = DBTools.GetSysDate().AddHours(qModel.PayTimeDays);//支付时间24小时
            if (LeaveDate >= Now)
            {
                return Content("true");
            }
            else {
                return Content("false");
            }
        }
        /// <summary>
        /// 保存出团通知书
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public ActionResult SaveTours(TeamOperationQModel qmodel)
        {
            // Both file fields are read up front. The balance bill is only required when money is
            // still owed.
            HttpPostedFileBase uploadFile = Request.Files["fileUploadTours"];   //添加文件上传(出团通知书)
            HttpPostedFileBase uploadFile2 = Request.Files["fileUploadBill"];   //添加文件上传(账单)
            // A non-positive balance needs only the tour notice. Convert.ToDecimal turns a missing
            // Debt into 0, which counts as fully paid, and throws on non-numeric text.
            if (Convert.ToDecimal(qmodel.Debt) <= 0)
            {
                if (uploadFile != null)
                {
                    if (uploadFile.FileName != "")
                    {
                        // Only the notice file is stored in this branch, so BalanceFilePath stays
                        // unset and BalanceBilling later answers with its no-bill message.
                        TeamOutGroupNoticeModel attach = new TeamOutGroupNoticeModel();
                        attach.FilePath = SaveFile(uploadFile);
                        if (attach.FilePath == null)
                        {
                            ViewData["message"] = "添加失败。上传的附件不是Word文档。";
                            return ModifyCreateTours(qmodel.OrdersModel.OrdersCode, qmodel.ProductCode, qmodel.LeaveDate);
                        }
                        try
                        {
                            attach.OrdersCode = qmodel.OrdersModel.OrdersCode;
                            attach.FileName = attach.FilePath.Split('/')[attach.FilePath.Split('/').Length - 1];
                            // The write order matches SaveCreateClustering, but the order moves
                            // from state 505 to 408. As there, no transaction covers the sequence.
                            _teamOPService.AddTeamOutGroupNotice(attach);
                            _teamOPService.AddTeamOperateRecord(new TeamOperateRecordModel()
                                        {
                                            TeamNum = qmodel.OrdersModel.TeamNum,
                                            OpState = (int)TeamState.DocumentStatus.ChuTuanTongZhi,
                                            OperatorContent = "订单code：" + qmodel.OrdersModel.OrdersCode + "的出团通知书已制作出"
                                        });

                            //修改订单状态 订单：已解除（505）→已发送出团通知（408）
                            new BELTETRA.Biz.VacationProxy.B2CProxy().UpdateOrdersGet(attach.OrdersCode, 0, (int)MainOrders.StateFor505.YiZhunTuan, (int)MainOrders.StateFor408.YiShengChengChuTuanTongZhiShu);
                            new BELTETRA.Biz.Vacation.OrderManager.VtOrdersGetService().ClearOrderAllGet(attach.OrdersCode);
                            _SerOrderRecord.InsertOrdersRecord(attach.OrdersCode, (int)BELTETRA.NewModels.Model.OrderRecordState.StateType.Order, "制作出团通知书");
                            ViewData["message"] = "添加成功!";

                            return ModifyCreateTours(qmodel.OrdersModel.OrdersCode, qmodel.ProductCode, qmodel.LeaveDate);
                        }
                        catch (Exception ex)
                        {
                            ex.WriteLog();
                            ViewData["message"] = "添加失败！";
                        }
                    }
                }
            }
            else if (Convert.ToDecimal(qmodel.Debt) > 0)
            {
                // When money is owed, both the notice and the balance bill must be present and
                // named, or the action falls through to the final failure message.
                if (uploadFile != null && uploadFile2 != null)
                {
                    if (uploadFile.FileName != "" && uploadFile2.FileName != "")
                    {
                        TeamOutGroupNoticeModel attach = new TeamOutGroupNoticeModel();
                        attach.FilePath = SaveFile(uploadFile);
                        // Both files are uploaded before either result is checked. If one is
                        // rejected, the other may already be on the document server.
                        attach.BalanceFilePath = SaveFile(uploadFile2);
                        if (attach.FilePath == null || attach.BalanceFilePath == null)
                        {
                            ViewData["message"] = "添加失败。上传的附件不是Word文档。";
                            return ModifyCreateTours(qmodel.OrdersModel.OrdersCode, qmodel.ProductCode, qmodel.LeaveDate);
                        }
                        try
                        {
                            attach.OrdersCode = qmodel.OrdersModel.OrdersCode;
                            attach.FileName = attach.FilePath.Split('/')[attach.FilePath.Split('/').Length - 1];
                            // The balance file name comes from the last '/' segment of its URL,
                            // the same way as the notice file name.
                            attach.BalanceFileName = attach.BalanceFilePath.Split('/')[attach.BalanceFilePath.Split('/').Length - 1];
                            _teamOPService.AddTeamOutGroupNotice(attach);
                            // This branch records a different document status from the
                            // paid-in-full branch, so the team history shows that a balance bill
                            // was included.
                            _teamOPService.AddTeamOperateRecord(new TeamOperateRecordModel()
                            {
                                TeamNum = qmodel.OrdersModel.TeamNum,
                                OpState = (int)TeamState.DocumentStatus.ChuTuanTongZhiYuKuan,
                                OperatorContent = "订单code：" + qmodel.OrdersModel.OrdersCode + "的出团通知书及余款账单已制作"
                            });

                            //修改订单状态 订单：已解除（505）→已发送出团通知（408）
                            new BELTETRA.Biz.VacationProxy.B2CProxy().UpdateOrdersGet(attach.OrdersCode, 0, (int)MainOrders.StateFor505.YiZhunTuan, (int)MainOrders.StateFor408.YiShengChengChuTuanTongZhiShu);
                            new BELTETRA.Biz.Vacation.OrderManager.VtOrdersGetService().ClearOrderAllGet(attach.OrdersCode);
                            _SerOrderRecord.InsertOrdersRecord(attach.OrdersCode, (int)BELTETRA.NewModels.Model.OrderRecordState.StateType.Order, "制作出团通知书");
                            ViewData["message"] = "添加成功!";

                            return ModifyCreateTours(qmodel.OrdersModel.OrdersCode, qmodel.ProductCode, qmodel.LeaveDate);
                        }
                        catch (Exception ex)
                        {
                            ex.WriteLog();
                            ViewData["message"] = "添加失败！";
                        }
                    }
                }
            }
            // Reached after any failure or missing file in either branch. It replaces any message
            // set in a catch block above.
            ViewData["message"] = "添加失败。请上传成团通知书！。";
            return ModifyCreateTours(qmodel.OrdersModel.OrdersCode, qmodel.ProductCode, qmodel.LeaveDate);
        }

        /// <summary>
        /// 保存文件（效果图、行程单）
        /// </summary>
        /// <param name="wordUpload">word文件</param>
        /// <returns></returns>
        private string SaveFile(HttpPostedFileBase wordUpload)
        {
            // The extension is the text after the last '.'. "plan.DOCX" passes because the check
            // ignores case; a name with no dot yields the whole name and is rejected.
            string extension = wordUpload.FileName.Split('.')[wordUpload.FileName.Split('.').Length - 1];
            if (extension.ToLower() != "doc" && extension.ToLower() != "docx")
            {
                return null;
            }
            string fileFlyUrl = "";
            // On a successful upload, the returned value is a full URL made of the configured base
            // address, the /upload/documents/ folder and the generated file name. A failed upload
            // returns null.
            if (SaveFilesByFtp(wordUpload, out fileFlyUrl))   //保存文件到图片服务器
                return BELTETRA.Core.Configs.vacationPictureUrl + "/upload/documents/" + fileFlyUrl;
            return null;
        }
        #region 保存文件列表及附件
        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="fileUpload">word,excel文件</param>
        /// <param name="filename"></param>
        /// <returns></returns>
        private bool SaveFilesByFtp(HttpPostedFileBase fileUpload, out string filename)
    {
            // The name is the local time in "yyyy-MM-dd HHmmss" format, an underscore, and the
            // client file name with any directory part removed by Path.GetFileName. Two uploads of
            // the same name in the same second get the same name.
            filename = string.Format("{0:yyyy-MM-dd HHmmss}", System.DateTime.Now) + "_" + System.IO.Path.GetFileName(fileUpload.FileName);
            var fileFlyClient = new BELTETRA.Core.FtpClient("documents");
            // Returns whatever the document client reports for the upload of the posted stream
            // under the generated name.
            return fileFlyClient.UploadDocument(fileUpload.InputStream, filename);
        } 
        #endregion

        /// <summary>
        /// 生成行程
        /// </summary>
        /// <param name="teamCode">团队号</param>
        /// <param name="visaType">签证类型</param>
        public void CreateExcel(string teamCode, string visaType)
        {
            try
            {
                // Visa types "3" and "4" load travellers with flag 1; every other value, including
                // null, uses flag 0.
                int num = 0;
                if (visaType == "3" || visaType == "4")
                {
                    num = 1;
                }
                TeamGroupModel team = _teamOPService.GetTeamModel(new TeamGroupModel() { TramNum = teamCode }
                                                      , Server.MapPath("~/XMLDocument/Dictionary.xml"));
                IList<TeamLeaderModel> teamLeaderList = _teamOPService.GetTeamLeaderList(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                List<VtTravellerModel> travellerList = _teamOPService.GetTraveller(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"), num);
                IList<BELTETRA.NewModels.Model.Vacation.HotTravelModel> travelList = _teamOPService.SearchTravels(team.ProductCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                HotInformationModel hotInfoModel = _teamOPService.GetProductInfo(team.ProductCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                string strTravelContent = "";
                // All itinerary days are joined into one block of text, which has its tags removed
                // before it fills ${TravelContent}.
                foreach(BELTETRA.NewModels.Model.Vacation.HotTravelModel travelModel in travelList)
                {
                    strTravelContent += travelModel.TravelContent;
                }
                // iNum is the number of itinerary entries, and it is what fills ${TravellerCount}
                // in the template.
                int iNum = travelList.Count;
                string strConcat1 = "";
                // Writes one SpreadsheetML row per itinerary entry: the team number, an empty
                // styled cell, the entry title, and two empty cells.
                foreach (BELTETRA.NewModels.Model.Vacation.HotTravelModel trave in travelList)
                {
                    strConcat1 += "<Row ss:AutoFitHeight=\"0\">";
                    strConcat1 += "<Cell><Data ss:Type=\"String\">" + team.TramNum + "</Data></Cell>";
                    strConcat1 += "<Cell ss:StyleID=\"s70\"><Data ss:Type=\"String\"></Data></Cell>";
                    strConcat1 += "<Cell ss:StyleID=\"s71\"><Data ss:Type=\"String\">" + trave.Title + "</Data></Cell>";
                    strConcat1 += "<Cell><Data ss:Type=\"String\"></Data></Cell>";
                    strConcat1 += "<Cell><Data ss:Type=\"String\"></Data></Cell></Row>";
                }

                string strConcat2 = "";
                // Writes one row per leader. Every text value is trimmed and has all inner spaces
                // removed, so "Zhang San" becomes "ZhangSan". Values are inserted into the markup
                // as-is.
                foreach (TeamLeaderModel teamTrave in teamLeaderList)
                {
                    strConcat2 += "<Row ss:AutoFitHeight=\"0\">";
                    strConcat2 += "<Cell ss:StyleID=\"s75\"><Data ss:Type=\"String\">" + team.TramNum.Trim().Replace(" ", "") + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s80\"><Data ss:Type=\"String\">" + teamTrave.LeaderName.Trim().Replace(" ", "") + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s81\"><Data ss:Type=\"String\">" + teamTrave.Xing.Trim().Replace(" ", "") + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s81\"><Data ss:Type=\"String\">" + teamTrave.Ming.Trim().Replace(" ", "") + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s82\"/>";
                    string strBir = teamTrave.Birthplace == null ? "" : teamTrave.Birthplace.Trim().Replace(" ", "");
                    strConcat2 += "<Cell ss:StyleID=\"s83\"><Data ss:Type=\"String\">" + strBir + "</Data></Cell>";
                    // The "s" format gives yyyy-MM-ddTHH:mm:ss, which is the form a DateTime data
                    // cell expects. A null birthday gives an empty cell.
                    strConcat2 += "<Cell ss:StyleID=\"s84\"><Data ss:Type=\"DateTime\">" + string.Format("{0:s}", teamTrave.Birthday) + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s83\"><Data ss:Type=\"String\">" + (teamTrave.Sex == 0 ? "男" : "女") + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s85\"/><Cell ss:StyleID=\"s86\"/><Cell ss:StyleID=\"s86\"/>";
                    // Leaders take their certificate label from the LeaderPapersTypeValue
                    // dictionary entry; a missing entry becomes an empty cell.
                    string strCardTypeName = teamTrave.LeaderPapersTypeValue == null ? "" : teamTrave.LeaderPapersTypeValue.Value;
                    strConcat2 += "<Cell ss:StyleID=\"s83\"><Data ss:Type=\"String\">" + strCardTypeName.Trim().Replace(" ", "") + "</Data></Cell>";
                    string strCardNum = teamTrave.PapersNum == null ? "" : teamTrave.PapersNum.Trim().Replace(" ", "");
                    string strIssueAt = teamTrave.IssueAt == null ? "" : teamTrave.IssueAt.Trim().Replace(" ", "");
                    string strLeaderNum = teamTrave.LeaderNum == null ? "" : teamTrave.LeaderNum.Trim().Replace(" ", "");
                    strConcat2 += "<Cell ss:StyleID=\"s87\"><Data ss:Type=\"String\">" + strCardNum + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s83\"><Data ss:Type=\"String\">" + strIssueAt + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s84\"><Data ss:Type=\"DateTime\">" + string.Format("{0:s}", teamTrave.IssueDate) + "</Data></Cell>";
                    // This column holds a fixed marker for leaders. The traveller rows below write
                    // the other marker in the same column.
                    strConcat2 += "<Cell ss:StyleID=\"s88\"><Data ss:Type=\"String\">是</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s89\"><Data ss:Type=\"String\">" + strLeaderNum + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s89\"/></Row>";
                }
                // Traveller rows use the same columns as leader rows. The certificate label comes
                // from CardTypeName, and the last data cell is left empty where leaders carry
                // their leader number.
                foreach (BELTETRA.NewModels.Model.Vacation.VtTravellerModel trave in travellerList)
                {
                    strConcat2 += "<Row ss:AutoFitHeight=\"0\">";
                    strConcat2 += "<Cell ss:StyleID=\"s75\"><Data ss:Type=\"String\">" + team.TramNum.Trim().Replace(" ", "") + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s80\"><Data ss:Type=\"String\">" + trave.TravellerName.Trim().Replace(" ", "") + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s81\"><Data ss:Type=\"String\">" + trave.Xing.Trim().Replace(" ", "") + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s81\"><Data ss:Type=\"String\">" + trave.Ming.Trim().Replace(" ", "") + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s82\"/>";
                    string strBir = trave.Birthplace == null ? "" : trave.Birthplace.Trim().Replace(" ", "");
                    strConcat2 += "<Cell ss:StyleID=\"s83\"><Data ss:Type=\"String\">" + strBir + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s84\"><Data ss:Type=\"DateTime\">" + string.Format("{0:s}", trave.TravellerBirthday) + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s83\"><Data ss:Type=\"String\">" + (trave.TravellerSex == 0 ? "男" : "女") + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s85\"/><Cell ss:StyleID=\"s86\"/><Cell ss:StyleID=\"s86\"/>";
                    string strCardTypeName = trave.CardTypeName == null ? "" : trave.CardTypeName.Value;
                    strConcat2 += "<Cell ss:StyleID=\"s83\"><Data ss:Type=\"String\">" + strCardTypeName.Trim().Replace(" ", "") + "</Data></Cell>";
                    string strCardNum = trave.CardNum == null ? "" : trave.CardNum.Trim().Replace(" ", "");
                    string strIssueAt = trave.IssueAt == null ? "" : trave.IssueAt.Trim().Replace(" ", "");
                    strConcat2 += "<Cell ss:StyleID=\"s87\"><Data ss:Type=\"String\">" + strCardNum + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s83\"><Data ss:Type=\"String\">" + strIssueAt + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s84\"><Data ss:Type=\"DateTime\">" + string.Format("{0:s}", trave.IssueDate) + "</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s88\"><Data ss:Type=\"String\">否</Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s89\"><Data ss:Type=\"String\"></Data></Cell>";
                    strConcat2 += "<Cell ss:StyleID=\"s89\"/></Row>";
                }


                // The template is read from ~/XMLDocument/JinZhongLv.xml on every call. Each
                // ${...} placeholder below is replaced wherever it appears.
                string template = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/JinZhongLv.xml"));
                StringBuilder strb = new StringBuilder(template);
                strb.Replace("${TeamNum}", team.TramNum);
                strb.Replace("${ProductName}", team.ProductName);
                // A team with no departure date gets an empty string, not a date.
                strb.Replace("${LeaveDate}", team.LeaveDate == null ? "" : team.LeaveDate.Value.ToString("yyyy-MM-dd"));
                strb.Replace("${ExitPort}", hotInfoModel.ExitPort);
                strb.Replace("${EnterPort}", hotInfoModel.EntryPort);
                string PATTERN = "<[^>]*>";
                // Strips anything between '<' and '>'. The &nbsp; entities are removed afterwards,
                // so "<p>Day 1&nbsp;</p>" ends up as "Day 1".
                strTravelContent = System.Text.RegularExpressions.Regex.Replace(strTravelContent, PATTERN, string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                strb.Replace("${TravelContent}", strTravelContent.Replace("&nbsp;", ""));
                strb.Replace("${TravellerCount}", iNum.ToString());
                strb.Replace("${table}", strConcat1);
                strb.Replace("${table2}", strConcat2);
                // The head count is the number of leaders plus the number of travellers listed in
                // the sheet.
                strb.Replace("${PeopleCount}", (teamLeaderList.Count + travellerList.Count).ToString());
                // The sheet always downloads as backup.xls, whatever the team.
                ResponseExcel("backup.xls", strb);
            }
            catch (Exception ex)
            {
                ex.WriteLog("OP：查询团信息", LogMessageType.Error);
                throw;
            }
        }
        /// <summary>
        /// 生成与下载Excel
        /// </summary>
        /// <param name="fileName">下载的文件名</param>
        /// <param name="strb">字符串</param>
        public static void ResponseExcel(string fileName, StringBuilder strb)
        {
            // Works on HttpContext.Current rather than through an ActionResult, so it writes
            // directly to the current response.
            HttpContext context = System.Web.HttpContext.Current;
            // Clearing first drops any output already buffered, so the download holds only the
            // spreadsheet text.
            context.Response.Clear();
            context.Response.Buffer = true;
            context.Response.Charset = "UTF-8";
            context.Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName);
            context.Response.ContentEncoding = System.Text.Encoding.GetEncoding("UTF-8");
            context.Response.ContentType = "application/ms-excel";
            context.Response.Write(strb.ToString());
            // Response.End stops request processing, so nothing after this call runs in the
            // caller.
            context.Response.End();
        }

        /// <summary>
        /// 生成虚拟旅客页面
        /// </summary>
        public ActionResult VirtualTraveller()
        {
            // Loads the selectable travellers for the virtual-traveller dialog.
            List<VtTravellerModel> list = new VTTravellerService().GetList();
            return View("/Views/Group/TeamOperation/VirtualTraveller.aspx", list);
        }

        /// <summary>
        /// 保存虚拟旅客到session
        /// </summary>
        /// <returns></returns>
        public string SaveVirtualTraveller()
        {
            // Reads the comma-separated traveller codes from the chkList form field.
            VTTravellerService service=new VTTravellerService();
            List<VtTravellerModel> temp = new List<VtTravellerModel>();
            // When no chkList field is posted, the session is left untouched and the page still
            // returns the completion script.
            if (Request.Form["chkList"] != null)
            {
                foreach (string code in Request.Form["chkList"].Split(','))
                {
                    // Each code is queried on its own. A spelled form of the name is added from
                    // PinYin.xml when the name is non-empty.
                    VtTravellerModel model = service.QueryTraveller(code);
                    if (model.TravellerName.Length > 0)
                        model.TravellerSpell = new XMLTools(Server.MapPath("~/XMLDocument/PinYin.xml")).ConvertPinYinTrim(model.TravellerName);
                    temp.Add(model);
                }
                // The new list replaces Session["chkList"] wholesale. chkTeam and OrderCode are
                // not changed, so the print actions treat the list as belonging to the team
                // already cached.
                Session["chkList"] = temp;
            }
            // The returned script tells the parent page's dialog that the selection is complete.
            return "<script type=\"text/javascript\">window.parent.JqueryDialog.SubmitCompleted('', true, true);</script>";

        }
        
        /// <summary>
        /// 获取GuideTours
        /// </summary>
        /// <param name="productCode">线路产品code</param>
        public void GetGuideTours(string teamCode, string productCode)
        {
            // Request validation is turned off for this request because the itinerary content is
            // HTML.
            ValidateRequest = false;
            GuideToursModel guideToursModel = _GuideService.GetGuideToursModel(new GuideToursModel() { TeamCode = teamCode });//根据团号取得行程
            string str = "";
            // With no stored tour for the team, the rendered itinerary is fetched with isOut=true
            // and the image path is rewritten to an absolute host. The page is then written to
            // disk and the record inserted, and the new record id is stored on the model.
            if (guideToursModel == null)
            {
                str = GetPageguide(productCode,true);
                guideToursModel = new GuideToursModel()
                {
                    TeamCode = teamCode,
                    GuideTours = str.Replace("../../images/", "http://www.tour-images.example/images/")
                };
                WriteFile(guideToursModel.GuideTours, teamCode);
                guideToursModel.Id = _GuideService.AddGuideTours(guideToursModel);
            }
            else
            {
                //判断文件是否存在，不存在继续生成        
                Uri url = System.Web.HttpContext.Current.Request.Url;
                string host = url.Host;
                int port = url.Port;
                string pageUrl = "http://" + host;
                if (port != 80)
                    pageUrl = pageUrl + ":" + port;
                pageUrl = pageUrl + "/GuideTours/" + teamCode + ".html";
                // When the check finds no page, it is regenerated from the stored content rather
                // than fetched again.
                if (!System.IO.File.Exists(pageUrl))
                {
                    WriteFile(guideToursModel.GuideTours, teamCode);
                }
            }
            TeamOperationQModel Qmodel = new TeamOperationQModel();
            guideToursModel.ProductCode = productCode;
            Qmodel.GuideToursModel = guideToursModel;
        }

        /// <summary>
        /// 从本地获取 取得行程
        /// </summary>
        /// <param name="teamCode"></param>
        /// <param name="productCode"></param>
        /// <param name="orderCode"></param>
        public void GetGuideToursLine(string teamCode, string productCode, string orderCode)
        {
            ValidateRequest = false;

            // The choice depends on whether an out-group notice already exists for the order.
            var result = new TeamOutGroupNoticeService().IsExist(orderCode);//判断订单是否发出出团通知书
            if (result)
            {
                // Once the notice exists, the stored itinerary is reused, so the page stays as it
                // was when the notice was made.
                GetGuideTours(teamCode, productCode);//当订单发出出团通知书时，数据直接从表GuideTours读取
            }
            else
            {
                // Otherwise the itinerary is fetched fresh with isOut=false and written to the
                // team's page every time.
                string str = GetPageguide(productCode, false);
                WriteFile(str, teamCode);
                Uri url = System.Web.HttpContext.Current.Request.Url;
                string host = url.Host;
                int port = url.Port;
                string pageUrl = "http://" + host;
                if (port != 80)
                {
                    pageUrl = pageUrl + ":" + port;
                }
                pageUrl = pageUrl + "/GuideTours/" + teamCode + ".html";
                if (!System.IO.File.Exists(pageUrl))
                {
                    WriteFile(str, teamCode);
                }
            }
        }

        /// <summary>
        /// 获取页面内容
        /// </summary>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public string GetPageguide(string productCode,bool isOut)
        {
            // Calls this same application over HTTP. The host is the server's own LOCAL_ADDR and
            // the port is taken from the current request.
            Uri url = System.Web.HttpContext.Current.Request.Url;
            string host = System.Web.HttpContext.Current.Request.ServerVariables["LOCAL_ADDR"];
            int port = url.Port;
            string uri = "http://" + host;
            if (port != 80)
                uri = uri + ":" + port;

            // The bool is added with ToString, so the query ends in "&isOut=True" or
            // "&isOut=False".
            uri = uri + "/GuideTours/Itinerary/?ProductCode=" + productCode + "&isOut=" + isOut;
            
            System.Net.WebRequest wr = System.Net.WebRequest.Create(uri);
            System.Net.WebResponse response = wr.GetResponse();
            System.IO.Stream stream = response.GetResponseStream();
            // The whole response body is read as UTF-8 and returned as the page HTML.
            System.IO.StreamReader sr = new System.IO.StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
            return sr.ReadToEnd();
        }

        /// <summary>
        /// 生成页面
        /// </summary>
        /// <param name="strText"></param>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public static string WriteFile(string strText, string productCode)
        {
            // The output folder is ~/GuideTours/. Callers pass a team code as productCode, so
            // pages are named after teams.
            string serverPath = System.Web.HttpContext.Current.Server.MapPath("~/GuideTours/");
            System.Text.Encoding encoder = System.Text.Encoding.GetEncoding("utf-8");
            string templatePath = System.Web.HttpContext.Current.Server.MapPath("~/Views/Group/GuideTours/Traveller.aspx");
            System.IO.StreamReader streamreader = null;
            System.IO.StreamWriter streamwriter = null;
            string str = "";
            try
            {
                // The template is the Traveller.aspx view file, read as plain text. If it cannot
                // be read, the error message is written and the response ended.
                streamreader = new System.IO.StreamReader(templatePath, encoder);
                str = streamreader.ReadToEnd();
            }
            catch (System.Exception e)
            {
                System.Web.HttpContext.Current.Response.Write(e.Message);
                System.Web.HttpContext.Current.Response.End();
                streamreader.Close();
            }
            string fileName = productCode + ".html";
            // The base folder is normalised and always given a trailing separator, so a sibling
            // folder that shares the same prefix is not treated as inside it.
            string basePath = System.IO.Path.GetFullPath(serverPath);
            if (!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                basePath += System.IO.Path.DirectorySeparatorChar;
            string filePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(basePath, fileName));
            // A name such as "../x" resolves outside the base folder, fails this check and raises
            // ArgumentException before anything is written.
            if (!filePath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid file name.", "productCode");
            }
            // The literal marker "GuideTuous" in the template is where the itinerary HTML goes.
            str = str.Replace("GuideTuous", strText);
            try
            {
                // An existing page is deleted and then rewritten with append off, so each call
                // replaces the page completely.
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
                streamwriter = new System.IO.StreamWriter(filePath, false, encoder);
                streamwriter.Write(str);
                streamwriter.Flush();
            }
            catch (System.Exception e)
            {
                System.Web.HttpContext.Current.Response.Write(e.Message);
                System.Web.HttpContext.Current.Response.End();
            }
            finally
            {
                streamwriter.Close();
            }
            // Returns only the file name, such as "T1.html", not the full path.
            return fileName;
        }
        #endregion
    }
}
