/*
 * Lists, shows and pays group settlement records. The list is always limited to fund type 2 and
 * pay type 4 and is paged. The detail view gathers the settlement with its team, team check
 * totals, resource checks, supplier, contacts and contract. The constructor creates every service
 * once per controller instance, and each action builds its own XMLTools over the same dictionary
 * file to turn stored codes into display text. The two view actions log and rethrow errors, while
 * PayAction returns a result message instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation.FinancialQModel;
using BELTETRA.Biz.Vacation.FinancialManager.MangerService;
using BELTETRA.Biz.Vacation.GroupManager.MangerService;
using BELTETRA.Biz.Vacation;
using BELTETRA.NewModels.QModel.Vacation.GroupQModel;
using BELTETRA.Biz.Vacation.GroupManager;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Biz.Vacation.FinancialManager;
using BELTETRA.Core.Web;
using BELTETRA.Web.MVC.Controllers;
using System.Web.Mvc;

namespace Vacation.Controllers.Financial
{
    public class GroupPayMentTeamController : BaseController
    {
        GroupPaymentManageService _groupPaymentService;//团审批
        OrderTravellManagerService _orderTravellerService;//订单
        VTResourceBalanceService resourceBalanceService;
        VTOrdersService orderService;
        VTOrdersDetailService orderdetailService;
        EmployeeService employeeService;
        ProductBaseInfoService productInfoService;
        VTResourceCheckService resourcecheckService;
        TeamGroupService teamservice;
        TeamGroupDetailService teamdetailservice;
        TeamCheckManagerService teamcheckmanagerservice;
        VTResourceBalanceDetailService resourceBalancedetailService;
        CrmSupplierService supplierService;
        CrmSupplierLinkManService linkmanService;

        CommContractService contractService;
        /// <summary>
        /// A second instance of the same type as teamcheckmanagerservice. InitViewPage uses both:
        /// that one only for totals, and this one for reading and creating the team check.
        /// </summary>
        TeamCheckManagerService _teamCheckService;
        ResourceService resourceservice;
        public GroupPayMentTeamController()
        {
            // The constructor reads the path through HttpContext.Current because the controller's
            // own Server property depends on a controller context that is set after construction.
            // Only linkmanService receives this path.
            string xmlPath = System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml");
            _groupPaymentService = new GroupPaymentManageService();
            _orderTravellerService = new OrderTravellManagerService();
            resourceBalanceService = new VTResourceBalanceService();
            orderService = new VTOrdersService();
            orderdetailService = new VTOrdersDetailService();
            employeeService = new EmployeeService();
            productInfoService = new ProductBaseInfoService();
            resourcecheckService = new VTResourceCheckService();
            teamservice = new TeamGroupService();
            teamdetailservice = new TeamGroupDetailService();
            teamcheckmanagerservice = new TeamCheckManagerService();
            supplierService = new CrmSupplierService();
            linkmanService = new CrmSupplierLinkManService(xmlPath);
            contractService = new CommContractService();
            _teamCheckService = new TeamCheckManagerService();
            resourceBalancedetailService = new VTResourceBalanceDetailService();
            resourceservice = new ResourceService();
        }
        /// <summary>
        /// 初始化字段
        /// </summary>
        private void InitData()
        {
            // Puts the full dictionary lists into ViewData for the views to read, separately from
            // the per-row display text filled in by the actions.
            ViewData["DrawState"] = Dictionary.FindDictionary("BillableState"); //提票状态
            ViewData["SuppliersFinanceType"] = Dictionary.FindDictionary("SuppliersFinanceType"); //融资状态
        }

        public ActionResult InitPage(ResourceBalanceQModel qmodel)
        {
            try
            {

                XMLTools xmltools = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                InitData();

                // With no filter model in the request, such as on first load, a default filter is
                // built: fund type 2, pay type 4, financing type -1, page 1 of size 10.
                if (qmodel.ResourceBalanceModel == null)
                {

                    VtResourceBalanceModel model = new VtResourceBalanceModel();
                    model.FundType = 2;
                    model.PayType = 4;
                    model.FinancingType = -1;
                    qmodel.PagedSetting.PagedIndex = 1;
                    qmodel.PagedSetting.PagedSize = 10;
                    qmodel.ResourceBalanceModel = model;

                }
                else
                {
                    // A posted filter keeps its other criteria, but these two values are
                    // overwritten, so the page can only list this fund and pay type whatever the
                    // request sent.
                    qmodel.ResourceBalanceModel.FundType = 2; qmodel.ResourceBalanceModel.PayType = 4;
                }
                var resourcebalance = resourceBalanceService.GetResourceBalancePage(qmodel.ResourceBalanceModel, qmodel.PagedSetting.PagedIndex, qmodel.PagedSetting.PagedSize);

                // Each row costs one employee lookup for the creator's name, so a page of 10 makes
                // 10 lookups. Each numeric code is converted to text through its own dictionary
                // section.
                foreach (var item in resourcebalance)
                {
                    item.CreateByName = employeeService.GetEmployeeById(item.CreatedBy).Name;
                    item.DrawstateValue = xmltools.GetDictionary("BillableState", item.DrawState.ToString());//提票状态
                    item.BalancetypeValue = xmltools.GetDictionary("SuppliersSettlementType", item.BalanceType.ToString());//结算方式
                    item.FinancingtypeValue = xmltools.GetDictionary("SuppliersFinanceType", item.FinancingType.ToString());//供应商融资
                    item.FundtypeValue = xmltools.GetDictionary("SuppliersFundsType", item.FundType.ToString());//资金类型
                }
                qmodel.ResourceBalanceModel.ResourceBalanceList = resourcebalance;
                // Ajax requests, such as paging or searching, get only the list partial, while
                // normal requests get the full page around it.
                if (Request.IsAjaxRequest())
                    return View("/Views/Financial/GroupPayMentTeam/BalanceList.ascx", qmodel);
                else
                    return View("/Views/Financial/GroupPayMentTeam/Balance.aspx", qmodel);
            }
            catch (Exception ex)
            {
                // The error is logged under the group query category and then rethrown, so it
                // still reaches the MVC error handling.
                ex.WriteLog("团查询", LogMessageType.Error);
                throw ex;
            }
        }


        public string IsExist(string code)
        {
            // Always returns an empty string, whatever code is passed.
            return "";
        }
        /// <summary>
        /// 查看页面
        /// </summary>
        /// <param name="code">结算单编号</param>
        /// <param name="back">状态</param>
        /// <returns></returns>
        public ActionResult InitViewPage(string code, int back)
        {
            try
            {
                XMLTools xmltools = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                InitData();
                ResourceBalanceQModel qmodel = new ResourceBalanceQModel();
                // The incoming back value is carried on the query model so the view receives it
                // unchanged.
                qmodel.back = back;

                // Every later lookup in this action is keyed from this settlement: its TeamNum,
                // ResourceDrawCode and SupplierCode.
                VtResourceBalanceModel model = resourceBalanceService.GetResourceBalanceModel(code);
                model.CreateByName = employeeService.GetEmployeeById(model.CreatedBy).Name;
                model.DrawstateValue = xmltools.GetDictionary("BillableState", model.DrawState.ToString());//提票状态
                model.BalancetypeValue = xmltools.GetDictionary("SuppliersSettlementType", model.BalanceType.ToString());//结算方式
                model.FinancingtypeValue = xmltools.GetDictionary("SuppliersFinanceType", model.FinancingType.ToString());//供应商融资
                model.FundtypeValue = xmltools.GetDictionary("SuppliersFundsType", model.FundType.ToString());//资金类型
                qmodel.ResourceBalanceModel = model;
                TeamGroupModel TourInfomodel = teamservice.GetTourInfoByTreamNum(model.TeamNum);
                HotInformationModel info = new HotInformationModel();
                // The product name is resolved by wrapping the team's ProductCode in a
                // HotInformationModel for the product service.
                info.InformationCode = TourInfomodel.ProductCode;
                TourInfomodel.ProductName = productInfoService.GetInfoByCode(info).InformationName;
                TeamCheckQModel team = teamcheckmanagerservice.GetTeamCheck(model.TeamNum, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // Only the four totals are taken from this result; the team check passed to the
                // view is loaded again below through _teamCheckService.
                qmodel.TeamTotalAccounts = team.TeamTotalAccounts;
                qmodel.TeamTotalPaid = team.TeamTotalPaid;
                qmodel.TeamTotalPayable = team.TeamTotalPayable;
                qmodel.TeamTotalPocket = team.TeamTotalPocket;
                TeamGroupDetailModel tourdetail = teamdetailservice.GetTeamGroupDetail(model.TeamNum);
                // A team with no detail record gets an empty model, so the view always receives a
                // non-null detail.
                if (tourdetail == null)
                    tourdetail = new TeamGroupDetailModel();
                qmodel.TeamGroupModel = TourInfomodel;

                qmodel.TeamGroupDetailModel = tourdetail;

                TeamCheckQModel teamcheck = new TeamCheckQModel();
                teamcheck = _teamCheckService.GetTeamCheck(model.TeamNum, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                teamcheck.TeamCheckModel = _teamCheckService.ExistTeamCheck(model.TeamNum);
                // On the first view of a team with no check record, an operate record with OpState
                // 10 is written and the check is added. The check is then read back so that
                // TeamCheckModel, and with it the CheckCode used for the remarks below, is filled.
                if (teamcheck.TeamCheckModel == null)
                {
                    _teamCheckService.AddTeamOperateRecord(new TeamOperateRecordModel()
                    {
                        TeamNum = model.TeamNum,
                        OpState = 10,
                        OperatorContent = "制作单团核算"
                    });
                    _teamCheckService.AddTeamCheck(teamcheck);
                    teamcheck.TeamCheckModel = _teamCheckService.ExistTeamCheck(model.TeamNum);
                }
                // This step needs TeamCheckModel to be set, which the read-back above provides in
                // the newly created case.
                teamcheck.TeamCheckRemarksList = _teamCheckService.GetTeamCheckRemarks(teamcheck.TeamCheckModel.CheckCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                qmodel.TeamCheckQModel = teamcheck;

                // The full, unpaged list of resource checks for the settlement's draw code, each
                // given display text and an exchange rate.
                qmodel.ResourceCheckList = resourcecheckService.GetCheckListGroupNoPageByResourceDrawCode(model.ResourceDrawCode).ToList();
                foreach (var item in qmodel.ResourceCheckList)
                {
                    item.ResourcesTypeValue = xmltools.GetDictionary("ResourcesType", item.ResourcesType.ToString());//资源类型
                    item.CurrencyValue = xmltools.GetDictionary("ResourcesCurrencyType", item.Currency.ToString());//币种
                    HotResourcesModel hot = new HotResourcesModel();
                    // The rate defaults to 1. A check whose ResourcesCode is the literal text
                    // "null" skips the lookup and keeps rate 1; any other check takes the rate
                    // from its resource record.
                    hot.Exchange_rate = 1;
                    if (item.ResourcesCode != "null")
                    {
                        hot.ResourcesCode = item.ResourcesCode;
                        hot = resourceservice.GetHotResourcesByCode(hot, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                    }
                    item.ExchangeRate = hot.Exchange_rate;
                }

                qmodel.Supplier = supplierService.GetModelByCode(model.SupplierCode);//供应商
                // Only the first page of contacts is loaded: page 1, size 10.
                qmodel.LinkManList = linkmanService.GetLinkManBySupplierCode(model.SupplierCode,1,10);//供应商联系人
                qmodel.ContractModel = contractService.GetCommContractbyDCode(model.SupplierCode);//合同
                // A supplier without a contract gets an empty model, so the three dictionary
                // lookups below run on that model's default values instead of failing.
                if (qmodel.ContractModel == null)
                    qmodel.ContractModel = new CommContractModel();
                qmodel.Supplier.SupplierTypeValue = xmltools.GetDictionary("SupplierType", qmodel.Supplier.SupplierType.ToString());//供应商类型
                qmodel.ContractModel.RecTypeValue = xmltools.GetDictionary("RecType", qmodel.ContractModel.RecType.ToString());//收款方式
                qmodel.ContractModel.SettledType_Value = xmltools.GetDictionary("SettledType", qmodel.ContractModel.SettledType.ToString());//结算方式
                qmodel.ContractModel.CurrencyValue = xmltools.GetDictionary("Currency", qmodel.ContractModel.Currency.ToString());//合同结算币种
                // Ajax requests get the same list partial as InitPage, here with the detail query
                // model.
                if (Request.IsAjaxRequest())
                    return View("/Views/Financial/GroupPayMentTeam/BalanceList.ascx", qmodel);
                else
                    return View("/Views/Financial/GroupPayMentTeam/BalanceView.aspx", qmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("团查询", LogMessageType.Error);
                throw ex;
            }
        }

        /// <summary>
        /// Marks the settlement identified by code as paid and settles its resource checks,
        /// returning a message string rather than a view.
        /// </summary>
        public string PayAction(string code)
        {
            try
            {
                XMLTools xmltools = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                VtResourceBalanceModel model = resourceBalanceService.GetResourceBalanceModel(code);
                // Only an unpaid settlement is processed. An already paid one returns the same
                // success text without changes, so repeating the call does nothing.
                if (model.DrawState == 0)//0为未付款，1为已付款
                {
                    // The current user's employee id is recorded as the charger, and the balance
                    // date is set to now.
                    model.ChargerId = GlobalContext.Current.UserInfo.EmployeeId;
                    model.BalanceDate = DateTime.Now;
                    model.DrawState = 1;
                    // The settlement is saved as paid only after its resource checks are walked. If
                    // a check update throws, the catch returns the failure text while the settlement
                    // still reads as unpaid, so a retry walks the checks again.
                    var resourcebalancedetail = resourceBalancedetailService.GetList(code);
                    foreach (var op in resourcebalancedetail)
                    {
                        VtResourceCheckModel checkmodel = resourcecheckService.GetResourceCheck(op.ResourceCheckCode);
                        // A check with a payable amount is marked fully paid by copying payable
                        // into pocket; for example, payable 500 gives pocket 500 and state 2. A
                        // check with a null payable is still written back, with its amounts and
                        // state unchanged.
                        if (checkmodel.TotalPayable != null)
                        {
                            checkmodel.TotalPocket = checkmodel.TotalPayable;
                            checkmodel.BalanceState = 2;//全部支付
                        }
                        resourcecheckService.UpdateVtResourceById(checkmodel);
                    }
                    // The settlement, now in state 1, is saved only after every check has been
                    // updated.
                    resourceBalanceService.Update(model);
                }
                else
                {
                    return "付款成功！";
                }

                return "付款成功！";
            }
            catch (Exception)
            {
                // Any exception, from loading the settlement or from any update, produces this
                // text. Nothing is logged here.
                return "付款失败！";
            }
        }

    }
}
