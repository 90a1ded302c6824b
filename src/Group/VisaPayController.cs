/*
 * Serves the pages and AJAX calls for visa payment requests on a tour team: listing visa orders
 * and request records, working out how much is still unpaid, and saving a new request. The actions
 * built on TeamCheckQModel go through TeamCheckManagerService, and each one passes along the
 * Dictionary.xml path so the service can resolve codes to labels. ViewPage starts a second flow.
 * It fills the resource and settlement-type dropdowns, then GetPayInfo returns an HTML fragment
 * with the totals, InsertBalance writes the request, and GetPayOutList renders the saved records.
 * InsertBalance and GetPayInfo share one rule: a team and resource pair may have only one request
 * record. Every action logs its exception before rethrowing, except InsertBalance, which returns a
 * failure message instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Core.Tools;
using BELTETRA.Biz.Vacation.FinancialManager.MangerService;
using BELTETRA.Biz.Vacation.GroupManager.MangerService;
using BELTETRA.NewModels.QModel.Vacation.GroupQModel;
using System.Text;
using BELTETRA.Web.MVC.Controllers;

namespace Vacation.Controllers.Group
{

    /// <summary>
    /// MVC controller for the visa request screens. Each public method is either a page action or a
    /// string endpoint called by page script.
    /// </summary>
    public class VisaPayController : BaseController
    {



        /// <summary>
        /// Loads team details, both the full model for ViewPage and the summary info for SeachVisa.
        /// </summary>
        TeamOPManagerService _teamOPService;


        /// <summary>
        /// Constructed in the constructor but not called by any action here.
        /// </summary>
        VTTravellerVisaService _visaservice;

        /// <summary>
        /// Looks up resources by code, either to get a name for a dropdown or to get the supplier
        /// and exchange rate for a request.
        /// </summary>
        ResourceService resourceservice;

        /// <summary>
        /// Reads resource check rows for a team, and updates their IsGetMoney flag when a request
        /// is saved.
        /// </summary>
        BELTETRA.Biz.Vacation.FinancialManager.VTResourceCheckService checkservice;

        /// <summary>
        /// Backs the TeamCheckQModel-based actions: order lists, balance searches, saving requests
        /// and cost updates.
        /// </summary>
        TeamCheckManagerService Teamcheckservice;
        /// <summary>
        /// Writes the detail rows that link a new request record to each check row it covers.
        /// </summary>
        VTResourceBalanceDetailService checkdetailservice;

        /// <summary>
        /// GetPayoutListTeam on this service is the existence check for a team and resource pair.
        /// It is also the source of the payout list.
        /// </summary>
        BELTETRA.Biz.Vacation.FinancialManager.VTResourceBalanceService balanceservice;


        /// <summary>
        /// Resolves the CreatedBy id on each payout record into a display name.
        /// </summary>
        EmployeeService employeeService;


        /// <summary>
        /// Each controller instance builds its own service objects here; none are injected. Every
        /// action can therefore use the fields without a null check.
        /// </summary>
        public VisaPayController()
        {
            _teamOPService = new TeamOPManagerService();
            _visaservice = new VTTravellerVisaService();
            resourceservice = new ResourceService();
            checkservice = new BELTETRA.Biz.Vacation.FinancialManager.VTResourceCheckService();
            checkdetailservice = new VTResourceBalanceDetailService();
            Teamcheckservice = new TeamCheckManagerService();
            employeeService = new EmployeeService();
            balanceservice = new BELTETRA.Biz.Vacation.FinancialManager.VTResourceBalanceService();
        }
        /// <summary>
        /// 查询签证请款
        /// </summary>
        public ActionResult SeachVisa(string teamCode)
        {
            // The model gets three parts: the team's visa orders, the team info, and the existing
            // request records of resource type 5. That is the same type code that FastModify and
            // SearchResourceBycode use for the resource dropdown.
            try
            {
                TeamCheckQModel model = new TeamCheckQModel();
                model.ResourceListTicket = Teamcheckservice.GetOrderVisaByTeamNum(teamCode);
                model.TeamGroupModel = _teamOPService.GetTeamModelInfo(teamCode);
                //初始化签证请款记录
                model.ResourceBalanceList = Teamcheckservice.SearchBalanceVisa(new VtResourceBalanceModel
                {
                    TeamNum = teamCode,
                    ResourceType = 5
                }, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // The view path is relative to the controller's view folder, so moving the views
                // breaks it.
                return View("../Group/VisaRequest/VisaRequest", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("签证查询（请款）", LogMessageType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 请款记录
        /// </summary>
        public ActionResult SeachVisaPayList(string teamCode)
        {
            try
            {
                // Uses the same balance query as SeachVisa but skips the order and team lookups.
                // SaveVisaPay returns this view after saving.
                TeamCheckQModel model = new TeamCheckQModel();

                //初始化签证请款记录
                model.ResourceBalanceList = Teamcheckservice.SearchBalanceVisa(new VtResourceBalanceModel
                {
                    TeamNum = teamCode,
                    ResourceType = 5
                }, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View("../Group/VisaRequest/VisaPayList", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("签证请款记录查询", LogMessageType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 修改签证请款
        /// </summary>
        public ActionResult ModifyVisaPay(string teamCode, string resourceCode, decimal? totalPrice, decimal? totalPocket, string resourceCheckCode)
        {
            try
            {
                // Fills ViewData["FinanceInOutMode"] before the model is built, because the
                // VisaPay view reads that dropdown from ViewData and not from the model.
                InitDateResourceBalance();
                HotResourcesModel rm = Teamcheckservice.GetHotResourcesByCode(resourceCode);
                TeamCheckQModel model = new TeamCheckQModel();
              
                // When no resource matches the code, the view still renders, but with an empty
                // model: no check model and no suggested amount.
                if (rm != null)
                {
                    model.VtResourceCheckModel = new VtResourceCheckModel
                    {
                        TeamNum = teamCode,
                        ResourcesCode = rm.ResourcesCode,
                        ResourcesName = rm.ResourcesName,
                        SupplierName = rm.SupplierName,
                        SupplierCode = rm.Supplier,
                        ResourceCheckCode = resourceCheckCode
                    };
                    model.ResourceBalanceList = Teamcheckservice.SearchResourceBalance(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"), resourceCode, resourceCheckCode);
                    model.VtResourceCheckModel.TotalPrice = totalPrice;
                    model.VtResourceCheckModel.TotalPocket = totalPocket;

                    // Starts at zero so that, with no records, nothing is subtracted from the
                    // payable amount below.
                    decimal? payTotalPrice = 0;
                    model.ResourceBalance = new VtResourceBalanceModel();
                    model.ResourceBalance.isMoney = "";
                    // Only records in DrawState 0 count toward the amount already requested.
                    // InsertBalance creates its records in that state.
                    foreach (VtResourceBalanceModel bm in model.ResourceBalanceList)
                    {
                        // isMoney stays the empty string when the list is empty, and becomes "1"
                        // once any record exists, whatever its state. The view can use it to tell
                        // whether a request has been made.
                        model.ResourceBalance.isMoney = "1";
                        // A null DrawMoney on a state-0 record makes payTotalPrice null, and the ?? 0
                        // below then treats it as zero.
                        if (bm.DrawState == 0)
                            payTotalPrice += bm.DrawMoney;
                    }
                    model.VtResourceCheckModel.PayTotalPrice = payTotalPrice;
                    // Suggested request = payable − paid − already requested, with each null
                    // counted as zero. Example: totalPrice 1000, totalPocket 300 and one state-0
                    // record of 200 give 500.
                    model.ResourceBalance.DrawMoney = (((totalPrice) ?? 0) - ((totalPocket) ?? 0) - ((payTotalPrice) ?? 0));
                    model.ResourceBalance.ExchangeRate = rm.Exchange_rate;
                }
                return View("../Group/VisaRequest/VisaPay", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("签证请款初始化页面", LogMessageType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 签证请款
        /// </summary>
        public ActionResult SaveVisaPay(TeamCheckQModel qModel)
        {
            try
            {
                // Sets isTicket to 1 on the posted balance before it is passed to
                // AddResourceBalance, whose third argument is given as null.
                qModel.ResourceBalance.isTicket = 1;
                Teamcheckservice.AddResourceBalance(qModel.ResourceBalance, Server.MapPath("~/XMLDocument/Dictionary.xml"),null);
                // Calls the list action directly instead of redirecting. The response to the save
                // is the VisaPayList view for the saved record's team.
                return SeachVisaPayList(qModel.ResourceBalance.TeamNum);
            }
            catch (Exception ex)
            {
                ex.WriteLog("保存签证请款", LogMessageType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 成本调整
        /// </summary>
        public ActionResult ModifyVisaCost(string teamCode, string resourceCode)
        {
            try
            {
                TeamCheckQModel TCM = new TeamCheckQModel();
                // Loads the resource list for one team and resource code, with dictionary labels
                // resolved by the service.
                TCM.ResourceList = Teamcheckservice.GetTeamResourceFixList(teamCode, resourceCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View("../Group/VisaRequest/VisaOrderList", TCM);
            }
            catch (Exception ex)
            {
                ex.WriteLog("保存签证请款", LogMessageType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 修改签生成本
        /// </summary>
        public ActionResult SaveVisaCost(TeamCheckQModel qModel)
        {
            try
            {
                // Writes the posted check model through the service and returns plain text for the
                // calling script, not a view.
                Teamcheckservice.UpdateResourceCheck(qModel.VtResourceCheckModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return Content("保存签证成本调整");
            }
            catch (Exception ex)
            {
                ex.WriteLog("保存签证请款", LogMessageType.Error);
                throw ex;
            }
        }




        public ActionResult SearchResourceFix(string code)
        {
            try
            {
                TeamCheckQModel model = new TeamCheckQModel();
                // Runs the same visa order query as SeachVisa, keyed by the code parameter, but
                // renders only the order list.
                model.ResourceListTicket = Teamcheckservice.GetOrderVisaByTeamNum(code);
                return View("../Group/VisaRequest/VisaList", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("查询固定成本", LogMessageType.Error);
                throw ex;
            }
        }




        /// <summary>
        /// Puts a placeholder item with an empty value first, then one item per
        /// SuppliersSettlementType dictionary entry. The result goes into
        /// ViewData["FinanceInOutMode"].
        /// </summary>
        public void InitDateResourceBalance()
        {
            var xmlTool = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            List<SelectListItem> itemTypeList = new List<SelectListItem>();
            SelectListItem defaultItem = new SelectListItem() { Value = "", Text = "--请选择--" };
            IList<SysDictionary> xmlList = xmlTool.GetDictionaryList("SuppliersSettlementType");
            itemTypeList.Add(defaultItem);
            foreach (SysDictionary xmlItem in xmlList)
            {
                SelectListItem item = new SelectListItem() { Value = xmlItem.Key, Text = xmlItem.Value };
                itemTypeList.Add(item);
            }
            ViewData["FinanceInOutMode"] = itemTypeList;
        }


        /// <summary>
        /// Requires qmodel.TeamGroupModel.TramNum to be set already, because the checks are loaded
        /// by that team number.
        /// </summary>
        private void InitData(VisaPayModel qmodel)
        {

            var resourceChecks = checkservice.GetResourceCheckVisaByTeamNum(qmodel.TeamGroupModel.TramNum);
            // Grouping by ResourcesCode gives each resource a single dropdown entry, even when the
            // team has several check rows for it.
            var resourceGroups = resourceChecks.GroupBy(a => a.ResourcesCode).ToList();
            List<SelectListItem> resourceItems = new List<SelectListItem>();
            SelectListItem item = new SelectListItem() { Value = "-1", Text = "--请选择--" };
            foreach (var v in resourceGroups)
            {
                var resourcecode = v.Key.ToString();
                var getresource = new HotResourcesModel();
                getresource.ResourcesCode = resourcecode;
                // Each distinct code costs one lookup to get the display name. The dropdown value
                // is the code and the text is the name.
                var resourcename = resourceservice.GetHotResourcesByCode(getresource).ResourcesName;
                item = new SelectListItem() { Value = resourcecode, Text = resourcename };
                resourceItems.Add(item);
            }

            qmodel.ResourceCheckType = resourceItems;
        }

        /// <summary>
        /// Unlike the parameterless overload, this one adds no placeholder item, and it stores the
        /// list in qmodel.JieSuanType instead of ViewData.
        /// </summary>
        public void InitDateResourceBalance(VisaPayModel qmodel)
        {
            var xmlTool = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            List<SelectListItem> itemTypeList = new List<SelectListItem>();
            SelectListItem defaultItem = new SelectListItem() { Value = "", Text = "--请选择--" };
            IList<SysDictionary> xmlList = xmlTool.GetDictionaryList("SuppliersSettlementType");
            foreach (SysDictionary xmlItem in xmlList)
            {
                SelectListItem item = new SelectListItem() { Value = xmlItem.Key, Text = xmlItem.Value };
                itemTypeList.Add(item);
            }
            qmodel.JieSuanType = itemTypeList;
        }

        public ActionResult ViewPage(string teamcode)
        {
            try
            {
                // A stub team model that holds only the team number comes first. Both dropdown
                // builders need TramNum before the full team lookup runs.
                VisaPayModel qmodel = new VisaPayModel();
                TeamGroupModel model = new TeamGroupModel();
                model.TramNum = teamcode;
                qmodel.TeamGroupModel = model;
                InitDateResourceBalance(qmodel);
                InitData(qmodel);
                // When GetTeamModel returns null, the page falls back to the stub so the view
                // still has the team number.
                var rtmodel = _teamOPService.GetTeamModel(model, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                if (rtmodel != null)
                {
                    qmodel.TeamGroupModel = rtmodel;
                }
                else
                {
                    qmodel.TeamGroupModel = model;
                }
                return View("../Group/VisaPay/VisaList", qmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("团查询", LogMessageType.Error);
                throw ex;
            }
        }

        /// <summary>
        /// Returns raw HTML as a string for the page script to insert. Totals are shown in ￥ with
        /// the resource currency listed separately.
        /// </summary>
        public string GetPayInfo(string TramNum, string ResourceCode)
        {
            try
            {
                XMLTools xmlTool = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                StringBuilder Html = new StringBuilder();
                Html.Append("<table class=\"h32\" width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");
                // Loads the team's check rows with the second argument set to 1, then keeps only
                // the rows for the requested resource code.
                var resourcecheck = checkservice.GetResourceCheckModelByOrder(TramNum, 1);
                var resourcelist = resourcecheck.Where(a => a.ResourcesCode == ResourceCode).ToList();
                // Sum over nullable decimals skips nulls and yields 0 for an empty list. The
                // totals and the unpaid amount are therefore never null. Example: 1200 payable and
                // 700 paid give 500 unpaid.
                decimal? totalPrice = resourcelist.Sum(a => a.TotalPrice);
                decimal? totalPocket = resourcelist.Sum(a => a.TotalPocket);
                decimal? totalPay = totalPrice - totalPocket;
                // The currency code defaults to "1" when there are no rows or the first row has
                // none. Only the first row's currency is shown.
                string currency = "1";
                if (resourcelist.Count > 0 && resourcelist[0].Currency.HasValue)
                    currency = resourcelist[0].Currency.ToString();
                var getresource = new HotResourcesModel();
                // The exchange rate defaults to 1. When ResourceCode is the literal text "null",
                // the lookup is skipped and that default is what gets displayed.
                getresource.Exchange_rate = 1;
                if (ResourceCode != "null")
                {
                    getresource.ResourcesCode = ResourceCode;
                    getresource = resourceservice.GetHotResourcesByCode(getresource, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                }
                Html.Append("<tr>");
                Html.Append("<td width=\"10%\" align=\"right\">");
                Html.Append("总应付：");
                Html.Append("</td>");
                Html.Append("<td width=\"40%\">￥" + BELTETRA.Core.Utility.ShowMoney(totalPrice));
                Html.Append("</td>");
                Html.Append("<td width=\"10%\" align=\"right\">");
                Html.Append("总实付：");
                Html.Append("</td>");
                Html.Append("<td width=\"40%\">￥" + BELTETRA.Core.Utility.ShowMoney(totalPocket));
                Html.Append("</td>");
                Html.Append("</tr>");
                Html.Append("<tr>");
                Html.Append("<td width=\"10%\" align=\"right\">");
                Html.Append("未付金额：");
                Html.Append("</td>");
                Html.Append("<td>￥" + BELTETRA.Core.Utility.ShowMoney(totalPay));
                Html.Append("</td>");
                Html.Append("<td width=\"10%\" align=\"right\">");
                Html.Append("请款金额：");
                Html.Append("</td>");
                // The amount offered for the request is the unpaid remainder. The hidden DrawMoney
                // input carries the same formatted value back to InsertBalance.
                Html.Append("<td width=\"40%\">￥" + BELTETRA.Core.Utility.ShowMoney(totalPay) + "<input type='hidden' id='DrawMoney' value='" + BELTETRA.Core.Utility.ShowMoney(totalPay) + "'></input> ");
                Html.Append("</td>");
                Html.Append("</tr>");

                Html.Append("<tr>");

                Html.Append("<td width=\"10%\" align=\"right\">");
                Html.Append("币种：");
                Html.Append("</td>");
                // Turns the currency code into its label through the ResourcesCurrencyType
                // dictionary.
                Html.Append("<td>" + xmlTool.GetDictionary("ResourcesCurrencyType", currency).Value);
                Html.Append("</td>");
                Html.Append("<td width=\"10%\" align=\"right\">");
                Html.Append("汇率：");
                Html.Append("</td>");
                // The field is disabled, so it only displays the resource's rate.
                Html.Append("<td width=\"40%\"><input class=\"text150\" id=\"ExchangeRate\" name=\"ExchangeRate\" type=\"text\" value=" + BELTETRA.Core.Utility.ShowDouble(getresource.Exchange_rate) + " disabled = true /></input> ");
                Html.Append("</td>");
                Html.Append("</tr>");
                // The Save button appears only when the team and resource have no request record
                // yet. InsertBalance checks the same condition again on the server.
                var balance = balanceservice.GetPayoutListTeam(TramNum, ResourceCode);
                if (balance.Count == 0)
                {
                    Html.Append("<tr>");
                    Html.Append("<td colspan=\"4\" align=\"center\">");
                    // The button calls the page's PayMent() function, which is expected to post to
                    // InsertBalance.
                    Html.Append("<input type=\"button\" class=\"btn_1\" id=\"btn_Save\" onclick=\"PayMent()\" value=\"保存\" />");
                    Html.Append("</td>");
                    Html.Append("</tr>");
                }

                Html.Append("</table>");
                return Html.ToString();

            }
            catch (Exception ex)
            {
                ex.WriteLog("签证查询", LogMessageType.Error);
                throw ex;
            }


        }

        public ActionResult GetPayOutList(string TramNum, string ResourceCode)
        {
            try
            {
                var xmltool = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // For each record, resolves the creator's name and the dictionary labels for draw
                // state, settlement type, finance type and fund type, so the partial view can show
                // text instead of codes.
                var payout = balanceservice.GetPayoutListTeam(TramNum, ResourceCode);
                foreach (VtResourceBalanceModel model in payout)
                {
                    model.CreateByName = employeeService.GetEmployeeById(model.CreatedBy).Name;
                    model.DrawstateValue = xmltool.GetDictionary("BillableState", model.DrawState.ToString());
                    model.BalancetypeValue = xmltool.GetDictionary("SuppliersSettlementType", model.BalanceType.ToString());
                    model.FinancingtypeValue = xmltool.GetDictionary("SuppliersFinanceType", model.FinancingType.ToString());
                    model.FundtypeValue = xmltool.GetDictionary("SuppliersFundsType", model.FundType.ToString());
                }
                VisaPayModel listmodel = new VisaPayModel();
                listmodel.resourceBalanceList = payout;

                // Returns a partial view because the list is loaded into an existing page.
                return PartialView("../Group/VisaPay/PayList", listmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("签证查询", LogMessageType.Error);
                throw ex;
            }

        }




        /// <summary>
        /// All inputs arrive as strings from the page script. Parse failures land in the catch
        /// block and produce the failure message.
        /// </summary>
        public string InsertBalance(string TramNum, string ResourceCode, string DrawMoney, string BalanceType, string ExchangeRate)
        {
            try
            {
                var balance = balanceservice.GetPayoutListTeam(TramNum, ResourceCode);
                // Allows at most one request per team and resource pair. A second call returns the
                // "already exists" message and writes nothing.
                if (balance.Count == 0)
                {
                    var getresource = new HotResourcesModel();
                    getresource.ResourcesCode = ResourceCode;
                    getresource = resourceservice.GetHotResourcesByCode(getresource);
                    VtResourceBalanceModel model = new VtResourceBalanceModel();
                    // The draw code comes from the sequence generator. It keys the new record and
                    // is copied into every detail row below.
                    model.ResourceDrawCode = BELTETRA.Core.DBTools.GetSeqNo("18");
                    // FinancingType 1 and FundType 2 are fixed for visa requests. GetPayOutList
                    // shows their labels from the SuppliersFinanceType and SuppliersFundsType
                    // dictionaries.
                    model.FinancingType = 1;
                    model.FundType = 2;
                    model.TeamNum = TramNum;
                    model.SupplierCode = getresource.Supplier;
                    model.SupplierName = getresource.SupplierName;
                    // int.Parse and decimal.Parse throw on empty or non-numeric text. The catch
                    // then turns the error into "请款失败".
                    model.BalanceType = int.Parse(BalanceType);
                    model.DrawMoney = decimal.Parse(DrawMoney);
                    // State 0 is the state that ModifyVisaPay, VisaPayModify and SearchVisaOrder
                    // count as already requested.
                    model.DrawState = 0;
                    model.CreatedBy = BELTETRA.Core.Web.GlobalContext.Current.UserInfo.LoginId;
                    model.DrawDate = DateTime.Now;
                    model.ResourceCode = ResourceCode;
                    // A missing rate defaults to 1. An empty string is not null, so it reaches
                    // decimal.Parse and fails.
                    if (ExchangeRate != null)
                        model.ExchangeRate = decimal.Parse(ExchangeRate);
                    else
                        model.ExchangeRate = 1;
                    // Inserting the record, adding the detail rows and flagging the checks are all
                    // grouped in one scope. Complete is reached only after every step has
                    // succeeded.
                    using (var scope = new System.Transactions.TransactionScope())
                    {
                        balanceservice.Insert(model);
                        // Adds one detail row per check row of the resource, linking the new draw
                        // code to that check and its order.
                        var resourcecheck = checkservice.GetResourceCheckVisaByTeamNum(TramNum, ResourceCode);
                        foreach (VtResourceCheckModel checkmodel in resourcecheck)
                        {
                            VtResourceBalanceDetailModel detailmodel = new VtResourceBalanceDetailModel();
                            detailmodel.ResourceDrawCode = model.ResourceDrawCode;
                            detailmodel.ResourceCheckCode = checkmodel.ResourceCheckCode;
                            detailmodel.OrdersCode = checkmodel.OrdersCode;
                            checkdetailservice.Insert(detailmodel);
                        }
                        // Reloads the checks after the detail inserts and sets IsGetMoney to 2 on
                        // each one, marking them as covered by a request.
                        var resourcecheckback = checkservice.GetResourceCheckVisaByTeamNum(TramNum, ResourceCode);
                        foreach (VtResourceCheckModel checkmodel in resourcecheckback)
                        {
                            checkmodel.IsGetMoney = 2;
                            checkservice.UpdateVtResourceById(checkmodel);
                        }
                        scope.Complete();
                    }
                    return "请款成功！";
                }
                return "请款记录已存在！";
            }
            catch (Exception ex)
            {
                ex.WriteLog("签证请款", LogMessageType.Error);
                return "请款失败";
            }
        }

        /// <summary>
        /// 修改签证请款
        /// </summary>
        public ActionResult VisaPayModify(string teamCode, string resourceCode, decimal? totalPrice, decimal? totalPocket, string resourceCheckCode)
        {
            try
            {
                // Builds the same header and DrawState-0 total as ModifyVisaPay, but computes no
                // suggested amount. It adds the team's order list and renders AddVisaPayNew.
                InitDateResourceBalance();
                HotResourcesModel rm = Teamcheckservice.GetHotResourcesByCode(resourceCode);
                TeamCheckQModel model = new TeamCheckQModel();

                if (rm != null)
                {
                    model.VtResourceCheckModel = new VtResourceCheckModel
                    {
                        TeamNum = teamCode,
                        ResourcesCode = rm.ResourcesCode,
                        ResourcesName = rm.ResourcesName,
                        SupplierName = rm.SupplierName,
                        SupplierCode = rm.Supplier,
                        ResourceCheckCode = resourceCheckCode
                    };
                    model.ResourceBalanceList = Teamcheckservice.SearchResourceBalance(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"), resourceCode, resourceCheckCode);
                    model.VtResourceCheckModel.TotalPrice = totalPrice;
                    model.VtResourceCheckModel.TotalPocket = totalPocket;

                    decimal? payTotalPrice = 0;
                    model.ResourceBalance = new VtResourceBalanceModel();
                    model.ResourceBalance.isMoney = "";
                    foreach (VtResourceBalanceModel bm in model.ResourceBalanceList)
                    {
                        model.ResourceBalance.isMoney = "1";
                        if (bm.DrawState == 0)
                            payTotalPrice += bm.DrawMoney;
                    }
                    model.VtResourceCheckModel.PayTotalPrice = payTotalPrice;

                    model.ResourceBalance.ExchangeRate = rm.Exchange_rate;
                    // Loads the team's orders for this resource into the model, with labels
                    // resolved through the dictionary.
                    model.OrdersList = Teamcheckservice.GetTeamOrderList(new TeamGroupModel() { TramNum = teamCode }, Server.MapPath("~/XMLDocument/Dictionary.xml"), resourceCode);
                }
                return View("../Group/VisaPay/AddVisaPayNew", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("签证请款初始化页面", LogMessageType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 签证请款
        /// </summary>
        public ActionResult SearchVisaOrder(string teamCode, string resourceCode)
        {
            try
            {
                // Also used as the reload target after AddTeamResource saves. The empty check code
                // passed below widens the balance search beyond a single check.
                InitDateResourceBalance();
                HotResourcesModel rm = Teamcheckservice.GetHotResourcesByCode(resourceCode);
                TeamCheckQModel model = new TeamCheckQModel();

                if (rm != null)
                {
                    model.VtResourceCheckModel = new VtResourceCheckModel
                    {
                        TeamNum = teamCode,
                        ResourcesCode = rm.ResourcesCode,
                        ResourcesName = rm.ResourcesName,
                        SupplierName = rm.SupplierName,
                        SupplierCode = rm.Supplier,
                        ResourceCheckCode = ""
                    };
                    // Passes an empty check code to SearchResourceBalance.
                    model.ResourceBalanceList = Teamcheckservice.SearchResourceBalance(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"), resourceCode, "");
                    decimal? payTotalPrice = 0;
                    model.ResourceBalance = new VtResourceBalanceModel();
                    model.ResourceBalance.isMoney = "";
                    foreach (VtResourceBalanceModel bm in model.ResourceBalanceList)
                    {
                        model.ResourceBalance.isMoney = "1";
                        if (bm.DrawState == 0)
                            payTotalPrice += bm.DrawMoney;
                    }
                    model.VtResourceCheckModel.PayTotalPrice = payTotalPrice;

                    model.ResourceBalance.ExchangeRate = rm.Exchange_rate;
                    // The order list is loaded the same way as in VisaPayModify, and VisaListNew
                    // renders it.
                    model.OrdersList = Teamcheckservice.GetTeamOrderList(new TeamGroupModel() { TramNum = teamCode }, Server.MapPath("~/XMLDocument/Dictionary.xml"), resourceCode);
                }
                return View("../Group/VisaPay/VisaListNew", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("签证请款初始化页面", LogMessageType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 签证请款
        /// </summary>
        public ActionResult VisaPay(TeamCheckQModel qModel)
        {
            try
            {
                // The posted balance model is passed to the service as it arrives, and the script
                // receives plain text back.
                Teamcheckservice.VisaPay(qModel.ResourceBalance, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return Content("保存请款");
            }
            catch (Exception ex)
            {
                ex.WriteLog("签证请款初始化页面", LogMessageType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 查询合格供应商
        /// </summary>
        public ActionResult SearchResourceBycode(string code)
        {
            try
            {
                XMLTools _xmlTool = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                TeamCheckQModel model = new TeamCheckQModel();
                // Creates its own TeamCheckManagerService instead of using the field; the calls
                // are the same.
                TeamCheckManagerService service = new TeamCheckManagerService();
                model.ResourcesModel = service.GetHotResourcesByCode(code);
                if (model.ResourcesModel != null)
                    model.ResourcesModel.CurrencyName = _xmlTool.GetDictionary("ResourcesCurrencyType", model.ResourcesModel.Currency.ToString());
                // Builds the resource dropdown from the type-5 resources as key and value pairs,
                // with an empty-valued placeholder first.
                var resources = new ResourceService().GetResourcesListAll(5);
                List<SelectListItem> resourceItems = new List<SelectListItem>();
                SelectListItem item = new SelectListItem() { Value = "", Text = "--请选择--" };
                resourceItems.Add(item);
                foreach (var v in resources)
                {
                    item = new SelectListItem() { Value = v.Key, Text = v.Value };
                    resourceItems.Add(item);
                }
                ViewData["ResourcesNameList"] = resourceItems;
                // Makes sure a check model exists so that TotalPayable can be preset from the
                // resource's ReservePrice when a resource was found.
                if (model.VtResourceCheckModel == null)
                    model.VtResourceCheckModel = new VtResourceCheckModel();
                if (model.ResourcesModel != null)
                    model.VtResourceCheckModel.TotalPayable = model.ResourcesModel.ReservePrice;
                return View("../Group/VisaPay/TeamOrderSubCAdd", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("根据资源code获取资源", LogMessageType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 加急签
        /// </summary>
        public ActionResult FastModify(string teamCode, string resourceCode)
        {
            try
            {

                // Starts an empty model with ResourcesType 5 and the same resource dropdown as
                // SearchResourceBycode, and renders the same add view with nothing preselected.
                TeamCheckQModel model = new TeamCheckQModel();
                model.ResourcesModel = new HotResourcesModel();
                model.ResourcesModel.ResourcesType = 5;

                var resources = new ResourceService().GetResourcesListAll(5);
                List<SelectListItem> resourceItems = new List<SelectListItem>();
                SelectListItem item = new SelectListItem() { Value = "", Text = "--请选择--" };
                resourceItems.Add(item);
                foreach (var v in resources)
                {
                    item = new SelectListItem() { Value = v.Key, Text = v.Value };
                    resourceItems.Add(item);
                }
                ViewData["ResourcesNameList"] = resourceItems;
                return View("../Group/VisaPay/TeamOrderSubCAdd", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("查询加急签", LogMessageType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 保存加急签
        /// </summary>
        public ActionResult AddTeamResource(TeamCheckQModel model)
        {
            try
            {
                TeamCheckManagerService service = new TeamCheckManagerService();
                // Both model.TeamGroupModel and model.VtResourceCheckModel must be posted, because
                // the save and the reload below read them.
                service.AddTeamResourceByOrders(model.VtResourceCheckModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // Reloads the order page using ResourcesCodeOld, the code the form was opened
                // with, instead of any code chosen in the form.
                return SearchVisaOrder(model.TeamGroupModel.TramNum, model.VtResourceCheckModel.ResourcesCodeOld);

            }
            catch (Exception ex)
            {
                ex.WriteLog("添加非固定成本", LogMessageType.Error);
                throw ex;
            }
        }
        public ActionResult SaveTraveResour(TeamCheckQModel qmodel)
        {
            try
            {
                // Passes the posted traveller cost to VtTravellerCostService.UpdateTraveller and
                // returns plain text for the calling script.
                BELTETRA.Biz.Vacation.VtTravellerCostService service = new BELTETRA.Biz.Vacation.VtTravellerCostService();
                service.UpdateTraveller(qmodel.TravellerCost);
                return Content("签证成本调整");
            }
            catch (Exception ex)
            {
                ex.WriteLog("签证成本调整", LogMessageType.Error);
                throw ex;
            }
        }
    }
}
