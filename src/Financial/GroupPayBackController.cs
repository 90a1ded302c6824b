/*
 * Lists, shows and settles group payback balance records. InitPage pages balance records and turns
 * their numeric codes into display text from the dictionary XML. InitViewPage loads one record and
 * builds either an order view or a team view, depending on FundType. PayAction marks a record as
 * paid and then carries the payment into its reconciliation (check) records and into the
 * TotalPocket amounts of orders and order details. Every action uses the service instances the
 * constructor creates, so each controller instance has its own set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation.GroupQModel;
using BELTETRA.NewModels.QModel.Vacation.FinancialQModel;
using BELTETRA.Core.Web;
using BELTETRA.Model.System;
using BELTETRA.Biz.Vacation;
using BELTETRA.Biz.Vacation.FinancialManager;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Biz.Vacation.GroupManager.MangerService;
using BELTETRA.Biz.Vacation.GroupManager;
using BELTETRA.Biz.Vacation.FinancialManager.MangerService;

namespace Vacation.Controllers.Financial
{
    public class GroupPayBackController : BELTETRA.Web.MVC.Controllers.BaseController
    {
        private GroupPaymentManageService _groupPaymentService;

        private OrderTravellManagerService _orderTravellerService;

        /// <summary>
        /// Creates every service the actions use; the dictionary path it resolves is passed only to
        /// the link man service, while the actions resolve the same file again through
        /// Server.MapPath.
        /// </summary>
        public GroupPayBackController()
        {
            // HttpContext.Current is null outside a request, so constructing the controller needs
            // a live HTTP context, or this line throws.
            string xmlPath = HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml");
            _groupPaymentService = new GroupPaymentManageService();
            _orderTravellerService = new OrderTravellManagerService();
            resourceBalanceService = new VTResourceBalanceService();
            orderService = new VTOrdersService();
            orderdetailService = new VTOrdersDetailService();
            employeeService = new EmployeeService();
            // productService and productInfoService are two separate ProductBaseInfoService
            // instances: the order view uses the first (GetProductBaseInfoByCode) and the team
            // view uses the second (GetInfoByCode).
            productService = new ProductBaseInfoService();
            resourcecheckService = new VTResourceCheckService();
            resourceBalancedetailService = new VTResourceBalanceDetailService();
            teamservice = new TeamGroupService();
            teamdetailservice = new TeamGroupDetailService();
            productInfoService = new ProductBaseInfoService();
            teamcheckmanagerservice = new TeamCheckManagerService();
            supplierService = new CrmSupplierService();
            linkmanService = new CrmSupplierLinkManService(xmlPath);
            contractService = new CommContractService();
        }

        /// <summary>
        /// These fields are assigned only in the constructor and are never reassigned, so every
        /// action works with the same instances.
        /// </summary>
        VTResourceBalanceService resourceBalanceService;
        VTOrdersService orderService;
        VTOrdersDetailService orderdetailService;
        EmployeeService employeeService;
        ProductBaseInfoService productService;
        VTResourceCheckService resourcecheckService;
        TeamGroupService teamservice;
        TeamGroupDetailService teamdetailservice;
        VTResourceBalanceDetailService resourceBalancedetailService;
        ProductBaseInfoService productInfoService;
        TeamCheckManagerService teamcheckmanagerservice;
        CrmSupplierService supplierService;
        CrmSupplierLinkManService linkmanService;
        CommContractService contractService;

        #region init页面

        #region 一次性方法
        /// <summary>
        /// Puts the BillableState and SettledType dictionaries into ViewData for the views; both
        /// init actions call it before building their models.
        /// </summary>
        private void InitData()
        {
            ViewData["DrawState"] = Dictionary.FindDictionary("BillableState");
            ViewData["SettledType"] = Dictionary.FindDictionary("SettledType");
        }
        #endregion

        /// <summary>
        /// 列表查询
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns>
        public ActionResult InitPage(ResourceBalanceQModel qmodel)
        {
            try
            {
                // Loads the same dictionary file, used below to turn stored numeric codes into
                // display text under a named category.
                XMLTools xmlHelper = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                InitData();
                //判断是否是初始化
                if (qmodel.ResourceBalanceModel == null)
                {
                    // With no filter model posted, as on first load, an empty filter is created
                    // and paging defaults to page 1 with 10 rows; PagedSetting itself is expected
                    // to exist already.
                    qmodel.ResourceBalanceModel = new VtResourceBalanceModel();
                    qmodel.PagedSetting.PagedIndex = 1;
                    qmodel.PagedSetting.PagedSize = 10;
                }


                // The service applies the filter and paging; the loop below then enriches each
                // returned row in place.
                var list = resourceBalanceService.GetPayBackResourceBalancePage(qmodel.ResourceBalanceModel, qmodel.PagedSetting.PagedIndex, qmodel.PagedSetting.PagedSize);

                foreach (var item in list)
                {
                    // Looks up one employee per row, so a 10-row page costs 10 employee lookups on
                    // top of the page query.
                    item.CreateByName = employeeService.GetEmployeeById(item.CreatedBy).Name;
                    // Each code is converted to a string and looked up in its category; for
                    // example, DrawState 1 is looked up as "1" under BillableState.
                    item.DrawstateValue = xmlHelper.GetDictionary("BillableState", item.DrawState.ToString());
                    item.BalancetypeValue = xmlHelper.GetDictionary("SuppliersSettlementType", item.BalanceType.ToString());
                    item.FinancingtypeValue = xmlHelper.GetDictionary("SuppliersFinanceType", item.FinancingType.ToString());
                    item.FundtypeValue = xmlHelper.GetDictionary("SuppliersFundsType", item.FundType.ToString());
                }

                qmodel.ResourceBalanceModel.ResourceBalanceList = list;

                // Ajax requests (paging or searching) get only the list partial, while a normal
                // request gets the full page that wraps it.
                if (Request.IsAjaxRequest())
                {
                    return View("/Views/Financial/GroupPayBack/BalanceList.ascx", qmodel);
                }

                return View("/Views/Financial/GroupPayBack/Balance.aspx", qmodel);
            }
            catch (Exception err)
            {

                // Logs under the group-query label, then rethrows so the error still reaches the
                // MVC pipeline.
                err.WriteLog("团查询", LogMessageType.Error);
                throw err;
            }

        }
        /// <summary>
        /// 查看页面
        /// </summary>
        /// <returns></returns>
        public ActionResult InitViewPage(string code)
        {
            try
            {
                XMLTools xmlHelper = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                InitData();
                ResourceBalanceQModel qmodel = new ResourceBalanceQModel();
                // All later lines read this record directly, so an unknown code ends in the catch
                // block, which logs and rethrows.
                VtResourceBalanceModel resourceBalance = resourceBalanceService.GetResourceBalanceModel(code);
                resourceBalance.CreateByName = employeeService.GetEmployeeById(resourceBalance.CreatedBy).Name;
                resourceBalance.DrawstateValue = xmlHelper.GetDictionary("BillableState", resourceBalance.DrawState.ToString());
                resourceBalance.BalancetypeValue = xmlHelper.GetDictionary("SuppliersSettlementType", resourceBalance.BalanceType.ToString());
                resourceBalance.FinancingtypeValue = xmlHelper.GetDictionary("SuppliersFinanceType", resourceBalance.FinancingType.ToString());
                resourceBalance.FundtypeValue = xmlHelper.GetDictionary("SuppliersFundsType", resourceBalance.FundType.ToString());
                qmodel.ResourceBalanceModel = resourceBalance;

                //团号
                if (resourceBalance.FundType == 1)
                {
                    VtOrdersModel orders = orderService.GetOrdersByCode(resourceBalance.OrdersCode);
                    // A missing order is replaced by an empty model so the ProduceName assignments
                    // below still have an object to write to.
                    if (orders == null) orders = new VtOrdersModel();
                    qmodel.VtOrdersModel = orders;

                    qmodel.VtOrdersDetailModelList = orderdetailService.GetListByOrdersCode(resourceBalance.OrdersCode);

                    foreach (var item in qmodel.VtOrdersDetailModelList)
                    {
                        //获取产品代码
                        HotInformationModel hot = new HotInformationModel();
                        hot.InformationCode = item.ProductCode;
                        // Only product-level detail rows (level 1) set the product name. If
                        // several qualify, the last one wins, and a product that is not found
                        // leaves an empty name.
                        if (item.OrderDetailLevel == 1)//判断是产品级别
                        {
                            HotInformationModel h = productService.GetProductBaseInfoByCode(hot);
                            if (h != null)
                                qmodel.VtOrdersModel.ProduceName = h.InformationName;
                            else
                                qmodel.VtOrdersModel.ProduceName = "";
                        }
                    }
                    //获取对账Ids
                    qmodel.ResourceCheckList = resourcecheckService.GetCheckListGroupNoPageByResourceDrawCode(resourceBalance.ResourceDrawCode).ToList();
                    // Translates each check record's resource type and currency codes into display
                    // text for the view.
                    foreach (VtResourceCheckModel m in qmodel.ResourceCheckList)
                    {
                        m.ResourcesTypeValue = xmlHelper.GetDictionary("ResourcesType", m.ResourcesType.ToString());
                        m.CurrencyValue = xmlHelper.GetDictionary("ResourcesCurrencyType", m.Currency.ToString());
                    }

                    qmodel.Supplier = supplierService.GetModelByCode(resourceBalance.SupplierCode);

                    // Only the first page of 10 link men is loaded.
                    qmodel.LinkManList = linkmanService.GetLinkManBySupplierCode(resourceBalance.SupplierCode, 1, 10);

                    qmodel.ContractModel = contractService.GetCommContractbyDCode(resourceBalance.SupplierCode);
                    // An empty contract takes the place of a missing one so that the dictionary
                    // lookups below can read its default codes.
                    if (qmodel.ContractModel == null) qmodel.ContractModel = new CommContractModel();

                    // Supplier is not defaulted like the contract, so these lookups expect
                    // GetModelByCode to have found the supplier.
                    qmodel.Supplier.SupplierTypeValue = xmlHelper.GetDictionary("SupplierType", qmodel.Supplier.SupplierType.ToString());
                    qmodel.ContractModel.RecTypeValue = xmlHelper.GetDictionary("RecType", qmodel.ContractModel.RecType.ToString());
                    qmodel.ContractModel.SettledType_Value = xmlHelper.GetDictionary("SettledType", qmodel.ContractModel.SettledType.ToString());
                    qmodel.ContractModel.CurrencyValue = xmlHelper.GetDictionary("Currency", qmodel.ContractModel.Currency.ToString());
                    // The order-based branch renders BalanceView; the team branch below renders
                    // BalanceViewTeam from mostly the same data.
                    return View("/Views/Financial/GroupPayBack/BalanceView.aspx", qmodel);
                }
                else
                {
                    //团ID
                    var tour = teamservice.GetTourInfoByTreamNum(resourceBalance.TeamNum);
                    // Any FundType other than 1 is treated as team-based and resolved through
                    // TeamNum; the product name comes from the tour's ProductCode.
                    HotInformationModel hot = new HotInformationModel();
                    hot.InformationCode = tour.ProductCode;
                    tour.ProductName = productInfoService.GetInfoByCode(hot).InformationName;
                    // The team check service computes the team's totals from TeamNum, and the four
                    // totals are copied onto the query model for the view.
                    TeamCheckQModel tabDetail = teamcheckmanagerservice.GetTeamCheck(resourceBalance.TeamNum, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                    qmodel.TeamTotalAccounts = tabDetail.TeamTotalAccounts;
                    qmodel.TeamTotalPaid = tabDetail.TeamTotalPaid;
                    qmodel.TeamTotalPayable = tabDetail.TeamTotalPayable;
                    qmodel.TeamTotalPocket = tabDetail.TeamTotalPocket;
                    //获取团附加表
                    TeamGroupDetailModel teamdetail = teamdetailservice.GetTeamGroupDetail(resourceBalance.TeamNum);
                    // A missing team detail row is replaced by an empty model so the view always
                    // receives an object.
                    if (teamdetail == null) teamdetail = new TeamGroupDetailModel();

                    qmodel.TeamGroupModel = tour;
                    qmodel.TeamGroupDetailModel = teamdetail;
                    //获取对账Ids
                    qmodel.ResourceCheckList = resourcecheckService.GetCheckListGroupNoPageByResourceDrawCode(resourceBalance.ResourceDrawCode).ToList();
                    foreach (VtResourceCheckModel m in qmodel.ResourceCheckList)
                    {
                        m.ResourcesTypeValue = xmlHelper.GetDictionary("ResourcesType", m.ResourcesType.ToString());
                        m.CurrencyValue = xmlHelper.GetDictionary("ResourcesCurrencyType", m.Currency.ToString());
                    }

                    qmodel.Supplier = supplierService.GetModelByCode(resourceBalance.SupplierCode);

                    qmodel.LinkManList = linkmanService.GetLinkManBySupplierCode(resourceBalance.SupplierCode, 1, 10);

                    qmodel.ContractModel = contractService.GetCommContractbyDCode(resourceBalance.SupplierCode);
                    if (qmodel.ContractModel == null) qmodel.ContractModel = new CommContractModel();

                    qmodel.Supplier.SupplierTypeValue = xmlHelper.GetDictionary("SupplierType", qmodel.Supplier.SupplierType.ToString());
                    qmodel.ContractModel.RecTypeValue = xmlHelper.GetDictionary("RecType", qmodel.ContractModel.RecType.ToString());
                    qmodel.ContractModel.SettledType_Value = xmlHelper.GetDictionary("SettledType", qmodel.ContractModel.SettledType.ToString());
                    qmodel.ContractModel.CurrencyValue = xmlHelper.GetDictionary("Currency", qmodel.ContractModel.Currency.ToString());
                    return View("/Views/Financial/GroupPayBack/BalanceViewTeam.aspx", qmodel);
                }
            }
            catch (Exception err)
            {

                err.WriteLog("团查询", LogMessageType.Error);
                throw err;
            }
        }

        #endregion

        #region
        /// <summary>
        /// 团付款
        /// </summary>
        /// <returns></returns>
        public string PayAction(string code)
        {
            // Returns a plain message string rather than a view. The balance record is saved only
            // at the end, so if anything in the loops throws, its DrawState stays unsaved and the
            // caller gets the failure message.
            try
            {
                //修改付款单
                var resourceBalance = resourceBalanceService.GetResourceBalanceModel(code);
                // A record already marked paid (DrawState 1) returns success without touching
                // anything, so a repeated request never subtracts the amount twice.
                if (resourceBalance.DrawState == 1)
                {
                    return "付款成功！";
                }
                // Records who paid and when, and marks the record paid in memory; Update at the
                // end persists these changes.
                resourceBalance.ChargerId = GlobalContext.Current.UserInfo.EmployeeId;
                resourceBalance.BalanceDate = DateTime.Now;
                resourceBalance.DrawState = 1;

                //团应收
                if (resourceBalance.FundType == 1)
                {
                    // Each detail row of this balance points to one check record through
                    // ResourceCheckCode.
                    IList<VtResourceBalanceDetailModel> resourceBalanceDetailList = resourceBalancedetailService.GetList(code);
                    foreach (var item in resourceBalanceDetailList)
                    {
                        //修改对账单
                        VtResourceCheckModel resourceCheck = resourcecheckService.GetResourceCheck(item.ResourceCheckCode);
                        // When the check has a payable total, its received total is set equal to
                        // it and the state is set to 2, but the comparison just below overwrites
                        // that state.
                        if (resourceCheck.TotalPayable != null)//对账单应付
                        {
                            //修改对账单应收
                            resourceCheck.TotalPocket = resourceCheck.TotalPayable;
                            resourceCheck.BalanceState = 2;
                        }
                        //判断付了多少钱（本单付款后才记为已付，在此加上）
                        var dkje = resourceBalanceService.GetPaybackList(resourceBalance.OrdersDetailCode).Select((a) => a.DrawMoney).Sum() + resourceBalance.DrawMoney;
                        if (resourceCheck.TotalPayable == dkje)
                        {
                            //更改对账支付标识
                            resourceCheck.BalanceState = 2;
                        }
                        else
                        {
                            resourceCheck.BalanceState = 1;
                        }
                        resourcecheckService.UpdateVtResourceById(resourceCheck);

                        //修改团号应收（整单只减一次，在最后一行）
                        VtOrdersModel ordersModel = orderService.GetOrdersByCode(resourceBalance.OrdersCode);
                        // The order is fetched for every row but updated only on the last detail
                        // row, so its TotalPocket drops once by the whole DrawMoney. For example,
                        // 2000 minus 500 gives 1500, whether there are one or three rows. A null
                        // TotalPocket is saved unchanged.
                        if (ordersModel != null && item == resourceBalanceDetailList.Last())
                        {
                            if (ordersModel.TotalPocket != null)
                            {
                                ordersModel.TotalPocket = ordersModel.TotalPocket - resourceBalance.DrawMoney;
                            }
                            orderService.UpdateTotalPocket(ordersModel);
                        }

                        //修改数量应收
                        VtOrdersDetailModel ordersDetailModel = orderdetailService.GetVtOrdersDetailByOrderDetailCode(resourceBalance.OrdersDetailCode);
                        // The order detail named by the balance's OrdersDetailCode is also reduced
                        // only on the last row, by the same DrawMoney.
                        if (ordersDetailModel != null && item == resourceBalanceDetailList.Last())
                        {
                            if (ordersDetailModel.TotalPocket != null)
                            {
                                ordersDetailModel.TotalPocket = ordersDetailModel.TotalPocket - resourceBalance.DrawMoney;
                            }
                            orderdetailService.UpdateTotalPocket(ordersDetailModel);
                        }


                    }
                }
                else if (resourceBalance.FundType == 2)//团应付
                {

                    // For team payables the rows can span several orders, so the order and order
                    // detail come from each row's check record and not from the balance itself.
                    IList<VtResourceBalanceDetailModel> resourceBalanceDetailList = resourceBalancedetailService.GetList(code);
                    foreach (var item in resourceBalanceDetailList)
                    {
                        //修改对账单
                        VtResourceCheckModel resourceCheck = resourcecheckService.GetResourceCheck(item.ResourceCheckCode);

                        //更改对账支付标识
                        if (resourceCheck.TotalPayable != null)//对账单应付
                        {
                            //修改对账单应收
                            resourceCheck.TotalPocket = resourceCheck.TotalPayable;
                            resourceCheck.BalanceState = 2;
                        }
                        // Unlike the FundType 1 branch, the check state is set to 2 only from
                        // TotalPayable being present, with no comparison against a sum of
                        // paybacks.
                        resourcecheckService.UpdateVtResourceById(resourceCheck);


                        #region 修改团应付团总数

                        //修改团号应收（每单只减一次，在该单最后一行）
                        VtOrdersModel ordersModel = orderService.GetOrdersByCode(resourceCheck.OrdersCode);
                        // The predicate picks the last row that has this row's OrdersCode, so each
                        // distinct order is reduced once. With rows A, A, B, the update happens on
                        // the second A and on B, and each order is reduced by the balance's whole
                        // DrawMoney. The grouping uses the detail row's OrdersCode, while the
                        // order is fetched by the check record's OrdersCode.
                        if (ordersModel != null && item == resourceBalanceDetailList.Last(d => d.OrdersCode == item.OrdersCode))
                        {
                            if (ordersModel.TotalPocket != null)
                            {
                                ordersModel.TotalPocket = ordersModel.TotalPocket - resourceBalance.DrawMoney;
                            }
                            orderService.UpdateTotalPocket(ordersModel);
                        }

                        //修改数量应收
                        VtOrdersDetailModel ordersDetailModel = orderdetailService.GetVtOrdersDetailByOrderDetailCode(resourceCheck.OrdersDetailCode);
                        // The order detail uses the same per-order gate, so when one order's rows
                        // carry different order details, only the detail on that order's last row
                        // is reduced.
                        if (ordersDetailModel != null && item == resourceBalanceDetailList.Last(d => d.OrdersCode == item.OrdersCode))
                        {
                            if (ordersDetailModel.TotalPocket != null)
                            {
                                ordersDetailModel.TotalPocket = ordersDetailModel.TotalPocket - resourceBalance.DrawMoney;
                            }
                            orderdetailService.UpdateTotalPocket(ordersDetailModel);
                        }
                        #endregion
                    }
                }

                // Persists the paid state, payer and date; for a FundType other than 1 or 2 this
                // is the only change made.
                resourceBalanceService.Update(resourceBalance);
                return "付款成功！";
            }
            catch (Exception)
            {
                // The exception is swallowed without logging, unlike in the init actions, and the
                // caller sees only the failure message.
                return "付款失败！";

            }
        }


        #endregion
    }
}
