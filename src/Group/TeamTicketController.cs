/*
 * An MVC controller for group tour ticketing. It handles payment-request records, traveller and
 * leader lists, edits to travellers, Excel exports of those lists, and the ground-service record
 * of a team. Each action gets its data from TeamTicketManagerService, often passing the server
 * path of an XML dictionary file, and renders a view under ../Group/TeamTicket. Write actions
 * finish by calling a read action, so the response is the refreshed list. The session value
 * "IsChina" is stored by SerachTravel and ModifyTraveller and read by PrintTravel, CreateExcel,
 * UpdateTravel and Tour_Manager, so one of the storing actions must run earlier in the session.
 * Exports read a spreadsheet template from disk, fill its placeholders with escaped text and
 * stream it through ResponseExcel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation.GroupManager.MangerService;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation.GroupQModel;
using BELTETRA.Web.MVC.Controllers;
using System.Text.RegularExpressions;
using System.IO;

namespace Vacation.Controllers.Group
{
    public class TeamTicketController : BaseController
    {
        /// <summary>
        /// One service instance is created per controller instance, and every action sends its
        /// reads and writes through it.
        /// </summary>
        private TeamTicketManagerService _teamTicketService;
        public TeamTicketController()
        {
            _teamTicketService = new TeamTicketManagerService();
        }

        #region 请款

        /// <summary>
        /// 添加请款码
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult AddResourceBalance(TeamTicketQModel qModel)
        {
            try
            {
                // After saving, the page is rebuilt by calling SerachResourceBalance with the
                // saved record's TeamNum, so the caller gets the PayoutList view for that team and
                // no separate confirmation.
                _teamTicketService.AddResourceBalance(qModel.ResourceBalance);
                return SerachResourceBalance(qModel.ResourceBalance.TeamNum);
            }
            catch (Exception ex)
            {
                ex.WriteLog("机票申请请款", LogMessageType.Error);
                throw ex;
            }
        }

        /// <summary>
        /// 实收查询
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActionResult SerachResourceBalance(string code)
        {
            try
            {
                // The list is loaded first because GetPapTotalPrice on the next step builds the
                // summary model from that same list; if the steps were swapped, it would receive
                // an unset list.
                TeamTicketQModel qModel = new TeamTicketQModel()
                {
                    ResourceBalanceList = _teamTicketService.SearchResourceBalance(code, Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                qModel.VtResourceCheckModel = _teamTicketService.GetPapTotalPrice(qModel.ResourceBalanceList);
                return View("../Group/TeamTicket/PayoutList", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("机票申请请款查询", LogMessageType.Error);
                throw ex;
            }
        }

        /// <summary>
        /// 实收查询（目的地）
        /// </summary>
        /// <param name="code"></param>
        /// <param name="teamCode"></param>
        /// <returns></returns>
        public ActionResult PaymentRequest(string code, string teamCode)
        {
            // There are two lookups: the balance record for the team and code, then the resource
            // it names through ResourceCode. The resource's currency name and resource name are
            // copied onto the balance, so the view reads everything from one object.
            VtResourceBalanceModel qModel = _teamTicketService.SearchResourceBalanceModel(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"), code);
            HotResourcesModel hrModel = _teamTicketService.ResourceBalanceModel(qModel.ResourceCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            qModel.CurrencyValue = hrModel.CurrencyName;
            qModel.ResourceName = hrModel.ResourcesName;
            TeamTicketQModel ticketQModel = new TeamTicketQModel();
            ticketQModel.ResourceBalance = qModel;
            return View("../Group/TeamTicket/PaymentRequest", ticketQModel);
        }

        /// <summary>
        /// 收客方式
        /// </summary>
        public void InitDate()
        {
            string filePath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools xmlTools = new XMLTools(filePath);
            var listSelectListItem = new List<SelectListItem>();
            // The empty-valued first item gives the dropdown a "please select" entry ahead of the
            // dictionary entries, so no real option is preselected. Each dictionary Key becomes an
            // option value and its Value the option text.
            var slItem = new SelectListItem() { Value = "", Text = "--请选择--" };
            var getDictionaryList = xmlTools.GetDictionaryList("SuppliersSettlementType");
            listSelectListItem.Add(slItem);
            foreach (SysDictionary package in getDictionaryList)
            {
                slItem = new SelectListItem() { Value = package.Key, Text = package.Value };
                listSelectListItem.Add(slItem);
            }
            // The list reaches a view only through ViewData, so this must run in the same request
            // before the view that reads FinanceInOutMode is returned.
            ViewData["FinanceInOutMode"] = listSelectListItem;
        }

        /// <summary>
        /// 证件类型
        /// </summary>
        public void InitDateCardType()
        {
            string filePath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools xmlTools = new XMLTools(filePath);
            var listSelectListItem = new List<SelectListItem>();
            var slItem = new SelectListItem() { Value = "", Text = "--请选择--" };
            // Built the same way as InitDate, but from the CardType dictionary.
            // ModifyUpdateTraveller calls it before rendering UpdateTraveller so the card-type
            // dropdown has options.
            var getDictionaryList = xmlTools.GetDictionaryList("CardType");
            listSelectListItem.Add(slItem);
            foreach (SysDictionary package in getDictionaryList)
            {
                slItem = new SelectListItem() { Value = package.Key, Text = package.Value };
                listSelectListItem.Add(slItem);
            }

            ViewData["CardTypeList"] = listSelectListItem;
        }

        #endregion

        #region 机票名单

        /// <summary>
        /// 查询名单
        /// </summary>
        /// <param name="code"></param>
        /// <param name="id">为1的时候 隐藏文件按钮</param>
        /// <param name="istours">TourServiceList 是否是自助游名单</param>
        /// <returns></returns>
        public ActionResult SerachTravel(string code, int? id, int? istours, int? isPrint, string isChina)
        {
            try
            {
                // With no isChina argument, the session value is used instead. Session["IsChina"]
                // must then already be set in this session, because calling ToString on a missing
                // entry throws.
                if (isChina == null)
                {
                    isChina = Session["IsChina"].ToString();
                }
                int tChina = 0;
                // Only "3" and "4" map to 1; any other string, including an empty one, gives 0,
                // and that flag is what GetTraveller receives.
                if (isChina == "3" || isChina == "4")
                {
                    tChina = 1;
                }
                // The value is written back on every call, so later requests that take no such
                // argument read the same choice from the session.
                Session["IsChina"] = isChina;
                TeamTicketQModel qModel = new TeamTicketQModel()
                {
                    TeamLeaderList = _teamTicketService.GetTeamLeaderList(code, Server.MapPath("~/XMLDocument/Dictionary.xml")),
                    TravellerList = _teamTicketService.GetTraveller(code, Server.MapPath("~/XMLDocument/Dictionary.xml"), tChina),
                    TeamGroupModel = _teamTicketService.GetTeamGroupModel(code),
                    TourServiceModel = _teamTicketService.GetTourByTeamNum(code)
                };
                // View precedence: isPrint beats istours, which beats id. For example, isPrint=1
                // with istours=1 still renders TicketTravellerList. Only whether each argument is
                // null matters, not its value.
                if (isPrint != null)
                {
                    return View("../Group/TeamTicket/TicketTravellerList", qModel);
                }
                return istours != null ? View("../Group/TeamTicket/TourServiceList", qModel) : View(id != null ? "../Group/TeamTicket/TravellerListView" : "../Group/TeamTicket/TravellerList", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("机票名单", LogMessageType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 打印机票名单
        /// </summary>
        /// <param name="teamNum"></param>
        public void PrintTravel(string teamNum)
        {
            int tChina = 0;
            // Uses the same mapping as SerachTravel, but reads only the session, so SerachTravel
            // or ModifyTraveller must have stored the value first.
            if (Session["IsChina"].ToString() == "3" || Session["IsChina"].ToString() == "4")
            {
                tChina = 1;
            }
            string  row = "";
            try
            {
                TeamTicketQModel qModel = new TeamTicketQModel()
                {
                    TeamLeaderList = _teamTicketService.GetTeamLeaderList(teamNum, Server.MapPath("~/XMLDocument/Dictionary.xml")),
                    TravellerList = _teamTicketService.GetTraveller(teamNum, Server.MapPath("~/XMLDocument/Dictionary.xml"), tChina),
                    TeamGroupModel = _teamTicketService.GetTeamGroupModel(teamNum)
                };
                // The template is read again on every call. StringBuilder.Replace is
                // case-sensitive and replaces every occurrence, so each placeholder name here must
                // match the template text exactly.
                string template = System.IO.File.ReadAllText(Server.MapPath("~/XMLDocument/TicketTemplate.xml"));
                StringBuilder stb = new StringBuilder();
                stb.Append(template);
                // The team number and product name are joined with full-width parentheses and
                // escaped together as one cell's text.
                stb.Replace("$TeamNum_Product", XmlText(qModel.TeamGroupModel.TramNum + "（" + qModel.TeamGroupModel.ProductName + "）"));

                // j is the running row number shared by both loops. Leaders take 1..n and
                // travellers continue from n+1; for example, 2 leaders and 3 travellers are
                // numbered 1 to 5.
                int j = 1;
                for (var i = 0; i < qModel.TeamLeaderList.Count; i++)
                {
                    TeamLeaderModel teamLeaderModel = qModel.TeamLeaderList[i];
                    // A missing papers-type lookup yields an empty cell instead of an exception.
                    var papersType = teamLeaderModel.LeaderPapersTypeValue == null ? "" : teamLeaderModel.LeaderPapersTypeValue.Value;
                    
                    row += "<Row ss:AutoFitHeight=\"0\">\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + j + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(teamLeaderModel.LeaderName) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(teamLeaderModel.TravellerSpell) + "</Data></Cell>\n";
                    // Sex 1 prints female; any other value, including 0, prints male.
                    row += "\t<Cell><Data ss:Type=\"String\">" + (teamLeaderModel.Sex == 1 ? "女" : "男") + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(papersType) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(teamLeaderModel.PapersNum) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + Convertor.ToDateFormat(teamLeaderModel.IssueDate) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(teamLeaderModel.IssueAt) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + Convertor.ToDateFormat(teamLeaderModel.Validity) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + Convertor.ToDateFormat(teamLeaderModel.Birthday) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(teamLeaderModel.Birthplace) + "</Data></Cell>\n";
                    // Leader rows put the leader label in the twelfth cell and leave the
                    // thirteenth empty. Traveller rows leave the twelfth empty and put the child
                    // flag in the thirteenth.
                    row += "\t<Cell><Data ss:Type=\"String\">领队</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\"></Data></Cell>\n";
                    row += "</Row>\n";
                    j++;
                }
                foreach (
                    var vtTravellerModel in qModel.TravellerList )
                {
                    // With CardType 1, the child flag comes from the card number through IsChd.
                    // Any other card type compares the birthday with the database clock minus 12
                    // years: a birthday later than that cutoff gives CHD, and a birthday on or
                    // before it, or a missing one, gives an empty flag. The flag is written onto
                    // the list item itself.
                    if (vtTravellerModel.CardType == 1)
                        vtTravellerModel.IsChild = IsChd(vtTravellerModel.CardNum);
                    else
                    {
                        if(vtTravellerModel.TravellerBirthday!=null && 
                            DBTools.GetSysDate().AddYears(-12) < vtTravellerModel.TravellerBirthday){
                                vtTravellerModel.IsChild = "CHD";
                        }
                        else{
                            vtTravellerModel.IsChild = "";
                        }
                    }
                    string papersType = vtTravellerModel.CardTypeName == null ? "" : vtTravellerModel.CardTypeName.Value;
                    row += "<Row ss:AutoFitHeight=\"0\">\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + j + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(vtTravellerModel.TravellerName) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(vtTravellerModel.TravellerSpell) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + (vtTravellerModel.TravellerSex == 1 ? "女" : "男") + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(papersType) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(vtTravellerModel.CardNum) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + Convertor.ToDateFormat(vtTravellerModel.IssueDate) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(vtTravellerModel.IssueAt) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + Convertor.ToDateFormat(vtTravellerModel.Validity) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + Convertor.ToDateFormat(vtTravellerModel.TravellerBirthday) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(vtTravellerModel.Birthplace) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\"></Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(vtTravellerModel.IsChild) + "</Data></Cell>\n";
                    row += "</Row>\n";
                    j++;
                }
                // All rows are built as one string and substituted at $table; with no leaders and
                // no travellers, the placeholder becomes empty.
                stb.Replace("$table", row);
                // The file name is fixed, so every download arrives as backup.xls, whatever the
                // team.
                ResponseExcel("backup.xls", stb);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                throw;
            }

        }

        /// <summary>
        /// 生成机票名单的Excel表
        /// </summary>
        public void CreateExcel(string teamNum, string visaType, string hanban,string remark)
        {
            int tChina = 0;
            // Has the same session precondition as PrintTravel: SerachTravel or ModifyTraveller
            // must have stored IsChina earlier.
            if (Session["IsChina"].ToString() == "3" || Session["IsChina"].ToString() == "4")
            {
                tChina = 1;
            }
            IList<TeamLeaderModel> leaderList = _teamTicketService.GetTeamLeaderList(teamNum, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            List<VtTravellerModel> travellerList = _teamTicketService.GetTraveller(teamNum, Server.MapPath("~/XMLDocument/Dictionary.xml"), tChina);
            TeamGroupModel teamModel = _teamTicketService.GetTeamGroupModel(teamNum);

            // This export uses its own template, whose placeholders have the ${...} form instead
            // of the bare $ names of the other exports.
            string template = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/TO1.xml"));
            StringBuilder stb = new StringBuilder();
            stb.Append(template);
            stb.Replace("${TeamNum}", XmlText(teamModel.TramNum));

            //领队得到字符串拼接
            string leader = leaderList.Aggregate("", (current, model) => current + (model.LeaderName + "、"));
            if (leader.Length > 1)
            {
                leader = leader.Substring(0, leader.Length - 1);
            }
            stb.Replace("${Leader}", XmlText(leader));
            stb.Replace("${Remark}", XmlText(remark));
            stb.Replace("${HanBan}", XmlText(hanban));
            stb.Replace("${ProductName}", XmlText(teamModel.ProductName));
            //表格参数定义
            int rowCount = 14 + leaderList.Count + travellerList.Count;
            // ExpandedColumnCount is fixed at 6, matching the six cells each row below emits;
            // adding a cell to the rows means raising this count too.
            string tableStar = "<Table ss:ExpandedColumnCount=\"6\" ss:ExpandedRowCount=\"" + rowCount + "\" x:FullColumns=\"1\"   x:FullRows=\"1\" ss:DefaultColumnWidth=\"54\" ss:DefaultRowHeight=\"14.25\">";
            stb.Replace("${TableStart}", tableStar);
            StringBuilder table = new StringBuilder();
            int j = 1;
            // Leader rows put the leader label where traveller rows carry the child flag, and j
            // keeps counting into the traveller loop.
            foreach (TeamLeaderModel teamLeaderModel in leaderList)
            {
                table.Append("<Row ss:AutoFitHeight=\"0\">\n");
                table.Append("\t<Cell><Data ss:Type=\"String\">" + j + "</Data></Cell>\n");
                table.Append("\t<Cell><Data ss:Type=\"String\">" + XmlText(teamLeaderModel.LeaderName) + "</Data></Cell>\n");
                table.Append("\t<Cell><Data ss:Type=\"String\">" + XmlText(teamLeaderModel.TravellerSpell) + "</Data></Cell>\n");
                table.Append("\t<Cell><Data ss:Type=\"String\">" + (teamLeaderModel.Sex == 1 ? "女" : "男") + "</Data></Cell>\n");
                table.Append("\t<Cell><Data ss:Type=\"String\">领队</Data></Cell>\n");
                table.Append("\t<Cell><Data ss:Type=\"String\"></Data></Cell>\n");
                table.Append("</Row>\n");
                j++;
            }
            foreach (
                var vtTravellerModel in travellerList )
            {
                // Uses the same child-flag rule as PrintTravel: IsChd for CardType 1, otherwise
                // the birthday compared with the database clock minus 12 years.
                if (vtTravellerModel.CardType == 1)
                    vtTravellerModel.IsChild = IsChd(vtTravellerModel.CardNum);
                else
                {
                    if(vtTravellerModel.TravellerBirthday!=null && 
                        DBTools.GetSysDate().AddYears(-12) < vtTravellerModel.TravellerBirthday){
                            vtTravellerModel.IsChild = "CHD";
                    }
                    else{
                        vtTravellerModel.IsChild = "";
                    }
                }
                table.Append("<Row ss:AutoFitHeight=\"0\">\n");
                table.Append("\t<Cell><Data ss:Type=\"String\">" + j + "</Data></Cell>\n");
                table.Append("\t<Cell><Data ss:Type=\"String\">" + XmlText(vtTravellerModel.TravellerName) + "</Data></Cell>\n");
                table.Append("\t<Cell><Data ss:Type=\"String\">" + XmlText(vtTravellerModel.TravellerSpell) + "</Data></Cell>\n");
                table.Append("\t<Cell><Data ss:Type=\"String\">" + (vtTravellerModel.TravellerSex == 1 ? "女" : "男") + "</Data></Cell>\n");
                table.Append("\t<Cell><Data ss:Type=\"String\">" + XmlText(vtTravellerModel.IsChild) + "</Data></Cell>\n");
                table.Append("\t<Cell><Data ss:Type=\"String\"></Data></Cell>\n");
                table.Append("</Row>\n");
                j++;
            }
            // The whole table is substituted in one replacement after both loops have finished.
            stb.Replace("${Table}", table.ToString());
            ResponseExcel("backup.xls", stb);
        }

        /// <summary>
        /// Static, but it reads HttpContext.Current, so it only works inside a request. Clear drops
        /// any output already buffered, so the spreadsheet XML becomes the sole body. It is sent as
        /// UTF-8 text with an Excel content type and an attachment disposition, and End finishes
        /// the response so no view follows.
        /// </summary>
        public static void ResponseExcel(string fileName, StringBuilder strb)
        {
            System.Web.HttpContext context = System.Web.HttpContext.Current;

            context.Response.Clear();
            context.Response.Buffer = true;
            context.Response.Charset = "UTF-8";
            context.Response.AddHeader("Content-Disposition",
                "attachment;filename=" + fileName);
            context.Response.ContentEncoding = Encoding.GetEncoding("UTF-8");
            context.Response.ContentType = "application/ms-excel";
            context.Response.Write(strb.ToString());
            context.Response.End();
        }
        /// <summary>
        /// Expects an 18-character number whose four characters from zero-based index 6 hold the
        /// birth year. Null, empty or shorter input returns no flag.
        /// </summary>
        private string IsChd(string num)
        {
            if (string.IsNullOrEmpty(num))
            {
                return "";
            }
            if (num.Length<18)
            {
                return "";
            }
            string re = num.Substring(6, 4);
            int year;
            // If those four characters are not numeric, year stays 0, so the age test below always
            // yields no flag.
            if (int.TryParse(re, out year))
            {
                year = int.Parse(re);
            }
            // Compares years only: a difference under 12 gives CHD. For example, a birth year 10
            // years before the current year gives 10 and returns CHD, while a difference of 12
            // returns "". Unlike the birthday branch in the callers, this ignores month and day
            // and uses the web server clock instead of DBTools.
            if (DateTime.Now.Year - year >= 12)
            {
                return "";
               
            }
            return "CHD";
        }

        private static string XmlText(string value)
        {
            // SecurityElement.Escape replaces &, <, >, quotes and apostrophes with entities, so
            // names containing them stay valid inside the spreadsheet XML. Null becomes an empty
            // cell.
            return value == null ? "" : System.Security.SecurityElement.Escape(value);
        }
        #endregion


        #region 团队名单修改

        /// <summary>
        /// 团队名单信息修改界面
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActionResult ModifyUpdateTraveller(string code, int? isLeader)
        {
            try
            {
                // Must run before View so that ViewData["CardTypeList"] is filled for the
                // card-type dropdown.
                InitDateCardType();
                TeamTicketQModel qModel = new TeamTicketQModel()
                {
                    Traveller = _teamTicketService.GetTraveller(code, isLeader)
                };
                return View("../Group/TeamTicket/UpdateTraveller", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("机票名单", LogMessageType.Error);
                throw ex;
            }
        }


        /// <summary>
        /// 编辑出行人信息
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>

        public ActionResult UpdateTravel(TeamTicketQModel qModel)
        {
            try
            {
                // The update runs before the operation record is written, so if the update throws,
                // no record is added.
                _teamTicketService.UpdateTravel(qModel.Traveller);
                string operatorContent = "";
                // IsLeader 1 and 0 each get their own text; any other value still writes a record,
                // with empty content.
                if (qModel.Traveller.IsLeader == 1)
                {
                    operatorContent = "修改出行人（领队）领队名称：" + qModel.Traveller.TravellerName;
                    
                }
                else if (qModel.Traveller.IsLeader == 0)
                {
                    operatorContent = "修改出行人Code：" + qModel.Traveller.TravellerCode +"出行人名称："+ qModel.Traveller.TravellerName;
                    
                }
                _teamTicketService.AddTeamOperateRecord(new TeamOperateRecordModel
                {
                    TeamNum = qModel.TeamGroupModel.TramNum,
                    OpState = Convert.ToInt32(OperateTypeEnum.ModifyOperate),
                    OperatorContent = operatorContent
                });
                // Passing id 1 renders TravellerListView, and the session's IsChina keeps the same
                // traveller filter as before.
                return SerachTravel(qModel.TeamGroupModel.TramNum, 1, null, null, Session["IsChina"].ToString());
            }
            catch (Exception ex)
            {
                ex.WriteLog("机票名单", LogMessageType.Error);
                throw ex;
            }
        }

        #endregion

        #region 出行人名单报表

        /// <summary>
        /// 出行人名单报表展示
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActionResult ModifyTraveller(string code,int? isPrint,string visaType)
        {
            try
            {
                // A supplied visaType is stored in the session, and a missing one is read from it,
                // so the session must already hold a value when none is passed.
                if (visaType == null)
                {
                    visaType = Session["IsChina"].ToString();
                }
                else
                {
                    Session["IsChina"] = visaType;
                }
                int IsChina = 0;
                if (visaType == "3" || visaType == "4")
                {
                    IsChina = 1;
                }
                // This report reads PinYin.XML instead of Dictionary.xml and uses different
                // service queries from the ticket list. It also hands the 0/1 flag to the view
                // through IsChina.
                TeamTicketQModel qModel = new TeamTicketQModel()
                {
                    IsChina=IsChina,
                    TeamLeaderList = _teamTicketService.GetTeamLeaderListTravel(code, Server.MapPath("~/XMLDocument/PinYin.XML")),
                    TravellerList = _teamTicketService.GetListsByTeamCode(code, Server.MapPath("~/XMLDocument/PinYin.XML"), IsChina),
                    TeamGroupModel = _teamTicketService.GetTeamGroupModel(code)
                };
                if (isPrint!=null)
                {
                    return View("../Group/TeamTicket/TeamTravellerPrint", qModel);
                }
                return View("../Group/TeamTicket/TeamTravellerList", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("出行人名单报表", LogMessageType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 出行人报表打印
        /// </summary>
        /// <param name="teamNum"></param>
        public void PrintTravelRoll(string teamNum,int Ischina)
        {
            // The traveller filter arrives as the Ischina parameter, not from the session, so this
            // export does not depend on an earlier list request.
            string row = "";
            try
            {
                TeamTicketQModel qModel = new TeamTicketQModel()
                {
                    TeamLeaderList = _teamTicketService.GetTeamLeaderListTravel(teamNum, Server.MapPath("~/XMLDocument/PinYin.XML")),
                    TravellerList = _teamTicketService.GetListsByTeamCode(teamNum, Server.MapPath("~/XMLDocument/PinYin.XML"),Ischina),
                    TeamGroupModel = _teamTicketService.GetTeamGroupModel(teamNum)
                };
                string template = System.IO.File.ReadAllText(Server.MapPath("~/XMLDocument/TravelRollTemplate.xml"));
                StringBuilder stb = new StringBuilder();
                stb.Append(template);
                stb.Replace("$Product", XmlText(qModel.TeamGroupModel.TramNum + "（" + qModel.TeamGroupModel.ProductName + "）"));

                int j = 1;
                // Travellers come first here and leaders after them. The supplier cell is filled
                // only when the supplier differs from the previous row, so consecutive rows read
                // as one group; for example, suppliers A, A, B print A, blank, B. The order of the
                // service's list therefore decides the grouping, and a supplier that reappears
                // after a different one is printed again.
                for (var i = 0; i < qModel.TravellerList.Count; i++)
                {
                    VtTravellerModel travellerModel = qModel.TravellerList[i];
                    if (i == 0)
                    {
                        row += "<Row ss:AutoFitHeight=\"0\">\n";
                        row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(travellerModel.SupplierName) + "</Data></Cell>\n";
                        row += "\t<Cell><Data ss:Type=\"String\">" + j + "</Data></Cell>\n";
                        row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(travellerModel.TravellerName) + "</Data></Cell>\n";
                        row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(travellerModel.IsChild) + "</Data></Cell>\n";
                        row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(travellerModel.TravellerSpell) + "</Data></Cell>\n";
                        row += "\t<Cell><Data ss:Type=\"String\">" + (travellerModel.TravellerSex == 1 ? "女" : "男") + "</Data></Cell>\n";
                        row += "\t<Cell><Data ss:Type=\"String\"></Data></Cell>\n";
                        row += "</Row>\n";
                        j++;
                    }
                    else
                    {
                        // This is string equality on SupplierName: two nulls count as equal. The
                        // first-row branch and the differing branch emit identical rows.
                        if (travellerModel.SupplierName == qModel.TravellerList[i - 1].SupplierName)
                        {
                            row += "<Row ss:AutoFitHeight=\"0\">\n";
                            row += "\t<Cell><Data ss:Type=\"String\"></Data></Cell>\n";
                            row += "\t<Cell><Data ss:Type=\"String\">" + j + "</Data></Cell>\n";
                            row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(travellerModel.TravellerName) + "</Data></Cell>\n";
                            row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(travellerModel.IsChild) + "</Data></Cell>\n";
                            row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(travellerModel.TravellerSpell) + "</Data></Cell>\n";
                            row += "\t<Cell><Data ss:Type=\"String\">" + (travellerModel.TravellerSex == 1 ? "女" : "男") + "</Data></Cell>\n";
                            row += "\t<Cell><Data ss:Type=\"String\"></Data></Cell>\n";
                            row += "</Row>\n";
                            j++;
                        }
                        else
                        {
                            row += "<Row ss:AutoFitHeight=\"0\">\n";
                            row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(travellerModel.SupplierName) + "</Data></Cell>\n";
                            row += "\t<Cell><Data ss:Type=\"String\">" + j + "</Data></Cell>\n";
                            row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(travellerModel.TravellerName) + "</Data></Cell>\n";
                            row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(travellerModel.IsChild) + "</Data></Cell>\n";
                            row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(travellerModel.TravellerSpell) + "</Data></Cell>\n";
                            row += "\t<Cell><Data ss:Type=\"String\">" + (travellerModel.TravellerSex == 1 ? "女" : "男") + "</Data></Cell>\n";
                            row += "\t<Cell><Data ss:Type=\"String\"></Data></Cell>\n";
                            row += "</Row>\n";
                            j++;
                        }
                    }
                   
                }
                // The fixed label appears only on the first leader row and is cleared after it,
                // like the supplier grouping above. Leader rows leave the child-flag cell empty,
                // and j continues from the travellers.
                string tn = "示例旅行社领队";
                foreach (
                    var leaderModel in qModel.TeamLeaderList)
                {
                    row += "<Row ss:AutoFitHeight=\"0\">\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + tn + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + j + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(leaderModel.LeaderName) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\"></Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + XmlText(leaderModel.TravellerSpell) + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\">" + (leaderModel.Sex == 1 ? "女" : "男") + "</Data></Cell>\n";
                    row += "\t<Cell><Data ss:Type=\"String\"></Data></Cell>\n";
                    row += "</Row>\n";
                    tn = "";
                    j++;
                }
                stb.Replace("$Table", row);
                ResponseExcel("backup.xls", stb);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and rethrown, so a failed export is not an empty answer.
                ex.WriteLog(LogMessageType.Error);
                throw;
            }
        }

        #endregion

        #region 地接

        /// <summary>
        /// 地接管理
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult Tour_Manager(TeamTicketQModel qModel)
        {
            try
            {
                // Upsert keyed by team number. An existing tour record only has Remark and
                // FilgthNumber overwritten and keeps its creator fields. Otherwise a new record is
                // stamped with the current login id and the web server's time.
                TourServiceModel model = _teamTicketService.GetTourByTeamNum(qModel.TeamGroupModel.TramNum);
                Guid userId = GlobalContext.Current.UserInfo.LoginId;
                if (model != null)
                {
                    model.Remark = qModel.TourServiceModel.Remark;
                    model.FilgthNumber = qModel.TourServiceModel.FilgthNumber;
                    _teamTicketService.ModifyTour(model);
                }
                else
                {
                    TourServiceModel newCreateModel = new TourServiceModel();
                    newCreateModel.TeamNum = qModel.TeamGroupModel.TramNum;
                    newCreateModel.Remark = qModel.TourServiceModel.Remark;
                    newCreateModel.FilgthNumber = qModel.TourServiceModel.FilgthNumber;
                    newCreateModel.CreatedBy = userId;
                    newCreateModel.CreatedDate = DateTime.Now;
                    _teamTicketService.AddTour(newCreateModel);
                }
                // istours 1 with isPrint null renders TourServiceList, which shows the record just
                // saved.
                return SerachTravel(qModel.TeamGroupModel.TramNum, null, 1, null, Session["IsChina"].ToString());
            }
            catch (Exception ex)
            {
                ex.WriteLog("地接详细", LogMessageType.Error);
                throw ex;
            }
        }
        #endregion
    }
}
