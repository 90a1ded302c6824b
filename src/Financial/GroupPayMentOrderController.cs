/*
 * Serves the guide-payment screens of the financial module: it lists payable balance records page
 * by page, shows one balance with its order, statement lines, supplier and contract, and marks a
 * balance as paid. Every action reads and writes data only through the service objects built in
 * the constructor. Numeric codes are turned into display text by XMLTools lookups against the same
 * dictionary XML file. Ajax requests get the partial list view and normal requests get a full page
 * view. PayAction first updates each linked statement record and only then saves the balance
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Comm;

using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;

using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.QModel.Vacation.FinancialQModel;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.Biz.Vacation.FinancialManager.MangerService;
using BELTETRA.Biz.Vacation.GroupManager.MangerService;
using BELTETRA.Biz.Vacation;
using BELTETRA.Biz.Vacation.FinancialManager;

namespace Vacation.Controllers.Financial
{
    public class GroupPayMentOrderController : BaseController
    {
        private GroupPaymentManageService _groupPaymentService = null;
        private OrderTravellManagerService _orderTravellerService = null;
        VTResourceBalanceService resourceBalanceService = null;
        VTOrdersService orderService = null;
        VTOrdersDetailService orderdetailService = null;
        EmployeeService employeeService = null;
        ProductBaseInfoService productService = null;
        VTResourceCheckService resourcecheckService = null;
        VTResourceBalanceDetailService resourceBalancedetailService = null;
        CrmSupplierService supplierService = null;
        CrmSupplierLinkManService linkmanService = null;
        CommContractService contractService = null;
        ResourceService resourceservice = null;


        /// <summary>
        /// The dictionary path is resolved through the current HttpContext, so the controller can
        /// only be built while a request is being served; of all the services, only the link-man
        /// service receives that path.
        /// </summary>
        public GroupPayMentOrderController()
        {
            //加载配置文件
            var xmlUrl = System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml");
            _groupPaymentService = new GroupPaymentManageService();
            _orderTravellerService = new OrderTravellManagerService();
            resourceBalanceService = new VTResourceBalanceService();
            orderService = new VTOrdersService();
            orderdetailService = new VTOrdersDetailService();
            employeeService = new EmployeeService();
            productService = new ProductBaseInfoService();
            resourcecheckService = new VTResourceCheckService();
            resourceBalancedetailService = new VTResourceBalanceDetailService();
            supplierService = new CrmSupplierService();
            linkmanService = new CrmSupplierLinkManService(xmlUrl);
            contractService = new CommContractService();
            resourceservice = new ResourceService();
        }
        /// <summary>
        /// Puts two dictionary sets into ViewData. Both page actions call this first, so the sets
        /// are present on the Ajax partial path as well as on the full page.
        /// </summary>
        private void InitData()
        {
            ViewData["DrawState"] = BELTETRA.Core.Dictionary.FindDictionary("BillableState");
            ViewData["SuppliersFinanceType"] = BELTETRA.Core.Dictionary.FindDictionary("SuppliersFinanceType");


        }
        #region 导游付款
        /// <summary>
        /// Lists balance records one page at a time. When no criteria are posted, a fresh model
        /// starts at page 1 with 10 rows. In both branches FundType, PayType and FinancingType are
        /// overwritten with fixed values, so posted values for these three filters never reach the
        /// query.
        /// </summary>
        public ActionResult InitPage(ResourceBalanceQModel qmodel)
        {
            try
            {
                XMLTools tool = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                InitData();
                if (qmodel.ResourceBalanceModel == null)
                {
                    var model = new VtResourceBalanceModel();
                    model.FundType = 1;//系统默认为门市
                    model.PayType = 4;
                    model.FinancingType = -1;
                    qmodel.PagedSetting.PagedIndex = 1;
                    qmodel.PagedSetting.PagedSize = 10;
                    qmodel.ResourceBalanceModel = model;
                }
                else
                {
                    qmodel.ResourceBalanceModel.FundType = 1;//系统默认为门市
                    qmodel.ResourceBalanceModel.PayType = 4;
                    qmodel.ResourceBalanceModel.FinancingType = -1;
                }
                var data = resourceBalanceService.GetResourceBalancePage(qmodel.ResourceBalanceModel, qmodel.PagedSetting.PagedIndex, qmodel.PagedSetting.PagedSize);
                foreach (var model in data)
                {

                    // Each row costs one employee lookup plus four dictionary lookups keyed by the
                    // numeric code as a string, so a 10-row page makes 10 employee calls.
                    model.CreateByName = employeeService.GetEmployeeById(model.CreatedBy).Name;
                    model.DrawstateValue = tool.GetDictionary("BillableState", model.DrawState.ToString());
                    model.BalancetypeValue = tool.GetDictionary("SuppliersSettlementType", model.BalanceType.ToString());
                    model.FinancingtypeValue = tool.GetDictionary("SuppliersFinanceType", model.FinancingType.ToString());
                    model.FundtypeValue = tool.GetDictionary("SuppliersFundsType", model.FundType.ToString());


                }
                // The decorated rows are attached to the same criteria model, so the view receives
                // the filters and the results together.
                qmodel.ResourceBalanceModel.ResourceBalanceList = data;
                if (Request.IsAjaxRequest())
                    return View("/Views/Financial/GroupPayMentOrder/BalanceList.ascx", qmodel);
                else
                    return View("/Views/Financial/GroupPayMentOrder/Balance.aspx", qmodel);

            }
            catch (Exception ex)
            {

                // The error is logged and then rethrown, so it still reaches the MVC error
                // handling.
                ex.WriteLog("团查询", LogMessageType.Error);
                throw ex;
            }
        }
        public string IsExist(string code)
        {
            return "";
        }

        /// <summary>
        /// Builds the detail view for one balance found by its code. The back value is copied into
        /// the view model unchanged.
        /// </summary>
        public ActionResult InitViewPage(string code, int back)
        {
            try
            {
                XMLTools tool = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                InitData();
                ResourceBalanceQModel rmodel = new ResourceBalanceQModel();
                rmodel.back = back;
                //通过code来查询付款单
                var model = resourceBalanceService.GetResourceBalanceModel(code);
                model.CreateByName = employeeService.GetEmployeeById(model.CreatedBy).Name;
                model.DrawstateValue = tool.GetDictionary("BillableState", model.DrawState.ToString());
                model.BalancetypeValue = tool.GetDictionary("SuppliersSettlementType", model.BalanceType.ToString());
                model.FinancingtypeValue = tool.GetDictionary("SuppliersFinanceType", model.FinancingType.ToString());
                model.FundtypeValue = tool.GetDictionary("SuppliersFundsType", model.FundType.ToString());
                rmodel.ResourceBalanceModel = model;
                //订单信息
                rmodel.VtOrdersModel = orderService.GetOrdersByCode(model.OrdersCode);
                // When no order matches, an empty order takes its place, so ProduceName and
                // TotalPayable can still be assigned below.
                if (rmodel.VtOrdersModel == null) { rmodel.VtOrdersModel = new VtOrdersModel(); }
                rmodel.VtOrdersDetailModelList = orderdetailService.GetListByOrdersCode(model.OrdersCode);
                //团号
                foreach (var p in rmodel.VtOrdersDetailModelList)
                {
                    HotInformationModel ProductModel = new HotInformationModel();
                    ProductModel.InformationCode = p.ProductCode;
                    // Only level-1 detail lines set the product name. If several lines are level
                    // 1, the last one processed wins, and a product code with no match gives an
                    // empty name.
                    if (p.OrderDetailLevel == 1)
                    {
                        var produce = productService.GetProductBaseInfoByCode(ProductModel);
                        if (produce != null)
                            rmodel.VtOrdersModel.ProduceName = produce.InformationName;
                        else
                            rmodel.VtOrdersModel.ProduceName = "";
                    }
                }
                //对账单信息 
                rmodel.ResourceCheckList = resourcecheckService.GetCheckListGroupNoPageByResourceDrawCode(model.ResourceDrawCode).ToList();
                foreach (var check in rmodel.ResourceCheckList)
                {
                    check.ResourcesTypeValue = tool.GetDictionary("ResourcesType", check.ResourcesType.ToString());
                    check.CurrencyValue = tool.GetDictionary("ResourcesCurrencyType", check.Currency.ToString());
                    HotResourcesModel rModel = new HotResourcesModel();
                    // The exchange rate defaults to 1. It is replaced only when ResourcesCode is
                    // not the literal text "null"; in that case rModel becomes the object the
                    // resource service returns, and that object's rate is used.
                    rModel.Exchange_rate = 1;
                    if (check.ResourcesCode != "null")
                    {
                        rModel.ResourcesCode = check.ResourcesCode;
                        rModel = resourceservice.GetHotResourcesByCode(rModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                    }
                    check.ExchangeRate = rModel.Exchange_rate;
                }
                // The order's total payable is the sum of TotalPayable over all statement lines.
                // For example, lines of 120 and 80 give 200.
                var sum = rmodel.ResourceCheckList.Sum(a => a.TotalPayable);
                if (sum != null)
                    rmodel.VtOrdersModel.TotalPayable = sum;
                else
                    rmodel.VtOrdersModel.TotalPayable = 0;

                //供应商
                rmodel.Supplier = supplierService.GetModelByCode(model.SupplierCode);//供应商
                // Only the first page of link men is loaded, which is at most 10 contacts.
                rmodel.LinkManList = linkmanService.GetLinkManBySupplierCode(model.SupplierCode, 1, 10);//联系人
                rmodel.ContractModel = contractService.GetCommContractbyDCode(model.SupplierCode);//供应商合同信息
                // A supplier with no contract gets an empty contract, so the three dictionary
                // lookups below still have an object to read.
                if (rmodel.ContractModel == null) { rmodel.ContractModel = new CommContractModel(); }

                //格式化数据字典内容
                rmodel.Supplier.SupplierTypeValue = tool.GetDictionary("SupplierType", rmodel.Supplier.SupplierType.ToString());

                rmodel.ContractModel.RecTypeValue = tool.GetDictionary("RecType", rmodel.ContractModel.RecType.ToString());
                rmodel.ContractModel.SettledType_Value = tool.GetDictionary("SettledType", rmodel.ContractModel.SettledType.ToString());
                rmodel.ContractModel.CurrencyValue = tool.GetDictionary("Currency", rmodel.ContractModel.Currency.ToString());
                if (Request.IsAjaxRequest())
                    return View("/Views/Financial/GroupPayMentOrder/BalanceList.ascx", rmodel);
                else
                    return View("/Views/Financial/GroupPayMentOrder/BalanceView.aspx", rmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("团查询", LogMessageType.Error);
                throw ex;
            }
        }

        /// <summary>
        /// Marks a balance as paid and applies drawMoney to its statement records. It returns a
        /// message string instead of a view.
        /// </summary>
        public string PayAction(string code, decimal drawMoney)
        {
            try
            {

                var resourcebalance = resourceBalanceService.GetResourceBalanceModel(code);
                // Only balances in DrawState 0 are changed. Any other state returns the same
                // success text and writes nothing.
                if (resourcebalance.DrawState == 0)
                {
                    resourcebalance.ChargerId = GlobalContext.Current.UserInfo.EmployeeId;//编制人
                    resourcebalance.BalanceDate = DateTime.Now;//付款管理的时间
                    resourcebalance.DrawState = 1;
                    //===更改账款的支付情况====
                    IList<VtResourceBalanceDetailModel> payList = resourceBalancedetailService.GetList(code);
                    foreach (var detail in payList)
                    {
                        VtResourceCheckModel checkModel = resourcecheckService.GetResourceCheck(detail.ResourceCheckCode);
                        if (checkModel.TotalPayable != null)
                        {
                            //多个账款时各付其应付
                            checkModel.TotalPocket = payList.Count == 1 ? (checkModel.TotalPocket ?? 0) + drawMoney : checkModel.TotalPayable;
                            checkModel.BalanceState = 2;//修改账款的支付状态
                        }
                        // Each statement record is saved on its own, even when TotalPayable is
                        // null and nothing changed. The balance is saved only after the loop, so
                        // an exception partway through leaves the earlier records updated while
                        // the balance stays in state 0.
                        resourcecheckService.UpdateVtResourceById(checkModel);
                    }
                    resourceBalanceService.Update(resourcebalance);


                    return "付款成功！";
                }
                else
                {
                    return "付款成功！";
                }


            }
            catch (Exception)
            {
                // Any exception becomes the failure text and is not logged, unlike the two page
                // actions.
                return "付款失败！";
            }
        }
        #endregion


    }
}
