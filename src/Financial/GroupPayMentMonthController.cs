/*
 * Serves the monthly group payment pages for supplier resource balances. InitPage lists one page
 * of balance records, adds each row's creator name, dictionary labels and product name, and
 * renders a partial or full view. GetSupplyInfo builds an HTML fragment of supplier, contract and
 * contact details for one balance. GetSum totals drawn money for a list of codes, and InitViewPage
 * forwards to an order-based or team-based detail page by fund type. PayAction and PayActionList
 * mark unpaid balances as paid, settle their linked resource checks, and report the outcome as a
 * text message instead of throwing. All data access goes through service objects that the
 * constructor builds once per controller instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.NewModels.QModel.Vacation.FinancialQModel;
using BELTETRA.Web.MVC.Controllers;

namespace Vacation.Controllers.Financial
{
    /// <summary>
    /// Actions here share the service fields built in the constructor, and each action reads the
    /// dictionary XML under ~/XMLDocument for display labels.
    /// </summary>
    public class GroupPayMentMonthController : BaseController
    {
        private BELTETRA.Biz.Vacation.FinancialManager.MangerService.GroupPaymentManageService _groupPaymentService;

        private BELTETRA.Biz.Vacation.GroupManager.MangerService.OrderTravellManagerService _orderTravellerService;

        //VT_ResourceBalance
        private BELTETRA.Biz.Vacation.FinancialManager.VTResourceBalanceService resourceBalanceService;

        //VT_Orders
        private  BELTETRA.Biz.Vacation.VTOrdersService orderService;

        //VT_OrdersDetail
        private BELTETRA.Biz.Vacation.VTOrdersDetailService orderdetailService;

        //Employee
        private BELTETRA.Biz.Vacation.EmployeeService employeeService;

        //ProductBaseInfo
        private BELTETRA.Biz.Vacation.ProductBaseInfoService productService;

        //VT_ResourceCheck
        private BELTETRA.Biz.Vacation.FinancialManager.VTResourceCheckService resourcecheckService;

        //CrmSupplier
        private BELTETRA.Biz.Vacation.CrmSupplierService supplierService;

        //CrmSupplierLinkMan
        private BELTETRA.Biz.Vacation.CrmSupplierLinkManService linkmanService;

        //VT_ResourceBalanceDetail
        private BELTETRA.Biz.Vacation.FinancialManager.MangerService.VTResourceBalanceDetailService resourceBalancedetailService;

        /// <summary>
        /// Supplies the supplier's contract in GetSupplyInfo, looked up by the supplier code of the
        /// balance record.
        /// </summary>
        private BELTETRA.Biz.Vacation.CommContractService contractService;

        //团信息
        private BELTETRA.Biz.Vacation.GroupManager.TeamGroupService teamservice;

        //产品信息
        private BELTETRA.Biz.Vacation.ProductBaseInfoService productInfoService;

        /// <summary>
        /// Needs a live HttpContext, because the dictionary XML path handed to the link-man service
        /// is resolved through HttpContext.Current when the controller is constructed.
        /// productService and productInfoService are separate instances of the same service type.
        /// </summary>
        public GroupPayMentMonthController()
        {
            // The link-man service is the only service here that takes this path, and it receives
            // it at construction.
            string path = System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml");
            _groupPaymentService = new BELTETRA.Biz.Vacation.FinancialManager.MangerService.GroupPaymentManageService();
            _orderTravellerService = new BELTETRA.Biz.Vacation.GroupManager.MangerService.OrderTravellManagerService();

            resourceBalanceService = new BELTETRA.Biz.Vacation.FinancialManager.VTResourceBalanceService();

            orderService = new BELTETRA.Biz.Vacation.VTOrdersService();

            orderdetailService = new BELTETRA.Biz.Vacation.VTOrdersDetailService();

            employeeService = new BELTETRA.Biz.Vacation.EmployeeService();

            productService = new BELTETRA.Biz.Vacation.ProductBaseInfoService();

            resourcecheckService = new BELTETRA.Biz.Vacation.FinancialManager.VTResourceCheckService();

            supplierService = new BELTETRA.Biz.Vacation.CrmSupplierService();

            linkmanService = new BELTETRA.Biz.Vacation.CrmSupplierLinkManService(path);

            resourceBalancedetailService = new BELTETRA.Biz.Vacation.FinancialManager.MangerService.VTResourceBalanceDetailService();

            contractService = new BELTETRA.Biz.Vacation.CommContractService();

            teamservice = new BELTETRA.Biz.Vacation.GroupManager.TeamGroupService();

            productInfoService = new BELTETRA.Biz.Vacation.ProductBaseInfoService();
        }

        /// <summary>
        /// Fills ViewData with the option lists the balance views read: draw states, settlement
        /// types and finance types. InitPage must call it before rendering either view.
        /// </summary>
        private void InitData()
        {
            //付款状态
            base.ViewData["DrawState"] = BELTETRA.Core.Dictionary.FindDictionary("BillableState");

            //付款方式
            List<SelectListItem> slist = new List<SelectListItem>();

            string xmlpath = base.Server.MapPath("~/XMLDocument/Dictionary.xml");
           
            XMLTools xmltool = new XMLTools(xmlpath);
            
            // Settlement types come from the XML dictionary rather than BELTETRA.Core.Dictionary,
            // so the entries can be filtered before they become dropdown items.
            var SettlementType = xmltool.GetDictionaryList("SettledType");

            foreach (SysDictionary sd in SettlementType)
            {
                // The entry with key "4" is left out of the dropdown; every other entry keeps its
                // key as the value and its text as the label.
                if (sd.Key != "4")
                {
                    var item = new SelectListItem { Value = sd.Key, Text = sd.Value };
                    slist.Add(item);
                }
            }
                
            base.ViewData["SettledType"] = slist;

            base.ViewData["SuppliersFinanceType"] = BELTETRA.Core.Dictionary.FindDictionary("SuppliersFinanceType");
        }
        /// <summary>
        /// 团用款页面初始化
        /// </summary>
        /// <param name="qmodel">供应商缴款查询model</param>
        /// <returns>页面</returns>
        public ActionResult InitPage(BELTETRA.NewModels.QModel.Vacation.FinancialQModel.ResourceBalanceQModel qmodel)
        {
            // Any failure is logged under the group query category and rethrown, so the request
            // fails instead of rendering an empty list.
            try
            {
                #region 初始化、参数
                BELTETRA.Core.Tools.XMLTools xml = new BELTETRA.Core.Tools.XMLTools(base.Server.MapPath("~/XMLDocument/Dictionary.xml"));
               
                InitData();

                // A null ResourceBalanceModel means a first load with no filters posted. The
                // defaults are PayType 1 and FinancingType -1, with paging at page 1 and 10 rows.
                if (qmodel.ResourceBalanceModel == null)
                {
                    var model = new BELTETRA.NewModels.Model.Vacation.VtResourceBalanceModel();
                    model.PayType = 1;
                    model.FinancingType = -1;
                    qmodel.PagedSetting.PagedIndex = 1;
                    qmodel.PagedSetting.PagedSize = 10;
                    qmodel.ResourceBalanceModel = model;
                }
                #endregion
                // One HotInformationModel is reused as the lookup key for every row; only
                // InformationCode changes on each pass.
                HotInformationModel product = new HotInformationModel();

                var paylist = resourceBalanceService.GetResourceBalancePage(qmodel.ResourceBalanceModel, qmodel.PagedSetting.PagedIndex, qmodel.PagedSetting.PagedSize);
                // Each row costs an employee lookup, a team lookup and a product lookup, so the
                // number of service calls grows with page size. The four label fields are looked
                // up in the XML dictionary using the numeric code converted to a string.
                foreach (var item in paylist)
                {
                    item.CreateByName = employeeService.GetEmployeeById(item.CreatedBy).Name;
                    item.DrawstateValue = xml.GetDictionary("BillableState", item.DrawState.ToString());
                    item.BalancetypeValue = xml.GetDictionary("SuppliersSettlementType", item.BalanceType.ToString());
                    item.FinancingtypeValue = xml.GetDictionary("SuppliersFinanceType", item.FinancingType.ToString());
                    item.FundtypeValue = xml.GetDictionary("SuppliersFundsType", item.FundType.ToString());

                    var teaminfo = teamservice.GetTourInfoByTreamNum(item.TeamNum);
                    product.InformationCode = teaminfo.ProductCode;
                    // The product name found by code is written both to the team info and to the
                    // row; only the row goes to the view.
                    item.ProductName = teaminfo.ProductName = productInfoService.GetInfoByCode(product).InformationName;
                }
                qmodel.ResourceBalanceModel.ResourceBalanceList=paylist;

                // Ajax requests, such as paging or filtering, get only the list user control;
                // normal requests get the full page that contains it.
                if (Request.IsAjaxRequest())
                {
                    return View("/Views/Financial/GroupPayMentMonth/BalanceList.ascx", qmodel);
                }
                else
                {
                    return View("/Views/Financial/GroupPayMentMonth/Balance.aspx", qmodel);
                }
            }
            catch (Exception ex)
            {
                ex.WriteLog("团查询", LogMessageType.Error);
                throw ex;
            }
        }

        /// <summary>
        /// 获得供应商信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetSupplyInfo(int id)
        {
            // Returns raw HTML for a details panel. The balance record supplies the supplier code,
            // which keys the supplier, its first 10 link men (page 1, size 10) and its contract.
            // Free-text fields are HTML-encoded, while labels from the XML dictionary are inserted
            // as they are.
            BELTETRA.Core.Tools.XMLTools xml = new BELTETRA.Core.Tools.XMLTools(base.Server.MapPath("~/XMLDocument/Dictionary.xml"));
            StringBuilder info = new StringBuilder();
            var itemmodel = resourceBalanceService.GetResourceBalanceModelById(id);
            CrmSupplierQModel model = new CrmSupplierQModel();
            // The supplier and contract results are dereferenced below without checks, so if
            // either lookup returns null the method throws NullReferenceException.
            model.Supplier = supplierService.GetModelByCode(itemmodel.SupplierCode);
            model.LinkManList = linkmanService.GetLinkManBySupplierCode(itemmodel.SupplierCode, 1, 10);
            model.ContractModel = contractService.GetCommContractbyDCode(itemmodel.SupplierCode);
            info.Append("<table class=\"h32 tab\" width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");
            info.Append("<tr>");
            info.Append("<td width=\"20%\" >供应商名称：</td>");
            info.Append("<td width=\"30%\" >" + HttpUtility.HtmlEncode(model.Supplier.SupplierName) + "</td>");
            info.Append("<td width=\"20%\" >英文名称：</td>");
            info.Append("<td width=\"30%\" >" + HttpUtility.HtmlEncode(model.Supplier.SupplierEName) + "</td>");
            info.Append("</tr>");

            info.Append("<tr>");
            info.Append("<td >负责人：</td>");
            info.Append("<td>" + HttpUtility.HtmlEncode(model.Supplier.ChargerName) + "</td>");
            info.Append("<td >手机号码：</td>");
            info.Append("<td>" + HttpUtility.HtmlEncode(model.Supplier.MobilePhone) + "</td>");
            info.Append("</tr>");
            info.Append("<tr>");
            info.Append("<td >电话：</td>");
            info.Append("<td>" + HttpUtility.HtmlEncode(model.Supplier.Phone) + "</td>");
            info.Append("<td >传真：</td>");
            info.Append("<td>" + HttpUtility.HtmlEncode(model.Supplier.Fax) + "</td>");
            info.Append("</tr>");
            info.Append("<tr>");
            info.Append("<td >地址：</td>");
            info.Append("<td colspan=\"3\">" + HttpUtility.HtmlEncode(model.Supplier.Address) + "</td>");
            info.Append("</tr>");
            info.Append("<tr>");
            info.Append("<td >合同名称：</td>");
            info.Append("<td>" + HttpUtility.HtmlEncode(model.ContractModel.ContractName) + "</td>");
            info.Append("<td>对账方式：</td>");
            // RecType, SettledType and Currency are stored as numeric codes and rendered through
            // the display text of the XML dictionary entry.
            info.Append("<td>" + xml.GetDictionary("RecType", model.ContractModel.RecType.ToString()).Value.ToString() + "</td>");
            info.Append("</tr>");
            info.Append("<tr>");
            info.Append("<td >电子邮件：</td>");
            info.Append("<td>" + HttpUtility.HtmlEncode(model.ContractModel.RecName) + "</td>");
            info.Append("<td>结算方式：</td>");
            info.Append("<td>" + xml.GetDictionary("SettledType", model.ContractModel.SettledType.ToString()).Value.ToString() + "</td>");
            info.Append("</tr>");
            info.Append("<tr>");
            info.Append("<td >结算币种：</td>");
            info.Append("<td>" + xml.GetDictionary("Currency", model.ContractModel.Currency.ToString()).Value.ToString() + "</td>");
            info.Append("<td>开户银行：</td>");
            info.Append("<td>" + HttpUtility.HtmlEncode(model.ContractModel.BankAccount) + "</td>");
            info.Append("</tr>");
            info.Append("<tr>");
            info.Append("<td >结算户名：</td>");
            info.Append("<td>" + HttpUtility.HtmlEncode(model.ContractModel.SettledAccount) + "</td>");
            info.Append("<td>结算账号：</td>");
            info.Append("<td>" + HttpUtility.HtmlEncode(model.ContractModel.SettledNum) + "</td>");
            info.Append("</tr>");
            info.Append("</table>");
            
            // The second table lists the contacts, one row per link man, under a five-column
            // header.
            info.Append("<table class=\"h32 tab\" width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");
            info.Append("<tr>");
            info.Append("<td width=\"20%\" >姓名</td>");
            info.Append("<td width=\"20%\">类型</td>");
            info.Append("<td width=\"20%\">电话</td>");
            info.Append("<td width=\"20%\">手机</td>");
            info.Append("<td width=\"20%\">是否有效</td>");
            info.Append("</tr>");
            string tl;
            foreach (var item in model.LinkManList)
            {
                  // IsAvlid 0 is rendered as valid, and any other value as invalid.
                  tl=item.IsAvlid==0?"有效":"无效";
                info.Append("<tr>");
                info.Append("<td width=\"50px\">" + HttpUtility.HtmlEncode(item.LinkManName) + "</td>");
                info.Append("<td width=\"50px\">" + xml.GetDictionary("LinkManType", item.LinkManType.ToString()).Value.ToString() + "</td>");
                info.Append("<td width=\"50px\">" + HttpUtility.HtmlEncode(item.LinkManTel) + "</td>");
                info.Append("<td width=\"50px\">" + HttpUtility.HtmlEncode(item.LinkManPhone) + "</td>");
                info.Append("<td >" + tl + "</td>");
                info.Append("</tr>");
            }
            info.Append("</table>");

            return info.ToString();
        }

        /// <summary>
        /// 获得核算金额
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string GetSum(string code)
        {
            // Sums DrawMoney over comma-separated balance codes. Empty pieces, such as one left by
            // a trailing comma, are skipped, and so are records whose DrawMoney is null.
            decimal sum = 0;
            
            var codes=code.Split(',');
            foreach (var item in codes)
            {
                if (item != "")
                {
                    var itemmodel = resourceBalanceService.GetResourceBalanceModel(item);
                    
                    if (itemmodel.DrawMoney!= null)
                    {
                        sum += itemmodel.DrawMoney.Value;
                    }
                }
            }
            
            // For example, amounts 100.005 and 20 sum to 120.005, and decimal.Round's
            // midpoint-to-even rule returns ￥120.00. A zero sum prints ￥0, because rounding never
            // adds decimal places.
            return "￥" + decimal.Round(sum, 2);
        }

        /// <summary>
        /// Redirects to the order-based page for FundType 1 or the team-based page for FundType 2,
        /// passing the code and back=1. For any other FundType nothing is written, so the response
        /// is empty.
        /// </summary>
        public void InitViewPage(string code)
        {
            var itemmodel = resourceBalanceService.GetResourceBalanceModel(code);
            if (itemmodel.FundType == 1)
            {
                base.Response.Redirect("/GroupPayMentOrder/InitViewPage?code=" + code + "&back=1");
            }
            else if (itemmodel.FundType == 2)
            {
                base.Response.Redirect("/GroupPayMentTeam/InitViewPage?code=" + code + "&back=1");
            }
        }
        /// <summary>
        /// 付款单个
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string PayAction(string code)
        {
            try
            {
                // Only a balance in DrawState 0 is changed: the current employee is recorded as
                // charger, the balance date is stamped, and the state moves to 1. A balance
                // already past state 0 returns the same success message without being touched, so
                // a repeated request also reports success.
                var itemmodel = resourceBalanceService.GetResourceBalanceModel(code);
                if (itemmodel.DrawState == 0)
                {
                    itemmodel.ChargerId = BELTETRA.Core.Web.GlobalContext.Current.UserInfo.EmployeeId;
                    itemmodel.BalanceDate = DateTime.Now;
                    itemmodel.DrawState = 1;
                    
                    // Each detail row points at a resource check. A check with TotalPayable set
                    // gets TotalPocket equal to it and BalanceState 2, and every check is written
                    // back whether or not it changed.
                    var detaillist = resourceBalancedetailService.GetList(code);

                    foreach (var item in detaillist)
                    {
                        BELTETRA.NewModels.Model.Vacation.VtResourceCheckModel checkmodel = resourcecheckService.GetResourceCheck(item.ResourceCheckCode);
                        if (checkmodel.TotalPayable!= null)
                        {
                            checkmodel.TotalPocket = checkmodel.TotalPayable;
                            checkmodel.BalanceState = 2;
                        }
                        resourcecheckService.UpdateVtResourceById(checkmodel);
                    }

                    // The balance is saved only after all of its checks, so an exception inside
                    // the loop skips this save and the action returns the failure message.
                    resourceBalanceService.Update(itemmodel);
                    return "付款成功！";
                }
                else
                {
                    return "付款成功！";
                }
            }catch(Exception)
            {
                return "付款失败！";
            }
        }

        /// <summary>
        /// 批量付款
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string PayActionList(string code)
        {
            try
            {
                // Applies PayAction's settlement to each comma-separated code, skipping empty
                // pieces and balances not in DrawState 0. Resource checks are settled only for
                // FundType 1 or 2, and both branches apply the same update. Other fund types are
                // still marked paid, with no check updates. The first exception stops the loop, so
                // earlier codes stay paid while the response reports failure.
                var codes = code.Split(',');
                foreach (var item in codes)
                {
                    if (item!= "")
                    {
                        var itemmodel = resourceBalanceService.GetResourceBalanceModel(item);
                        if (itemmodel.DrawState == 0)
                        {
                            itemmodel.ChargerId = BELTETRA.Core.Web.GlobalContext.Current.UserInfo.EmployeeId;
                            itemmodel.BalanceDate = DateTime.Now;
                            itemmodel.DrawState = 1;

                            if (itemmodel.FundType == 1)
                            {
                                var detaillist = resourceBalancedetailService.GetList(item);

                                foreach (var itemdetail in detaillist)
                                {
                                    BELTETRA.NewModels.Model.Vacation.VtResourceCheckModel checkmodel = resourcecheckService.GetResourceCheck(itemdetail.ResourceCheckCode);
                                    if (checkmodel.TotalPayable != null)
                                    {
                                        checkmodel.TotalPocket = checkmodel.TotalPayable;
                                        checkmodel.BalanceState = 2;
                                    }
                                    resourcecheckService.UpdateVtResourceById(checkmodel);
                                }
                            }
                            else if (itemmodel.FundType == 2)
                            {
                                var detaillist = resourceBalancedetailService.GetList(item);

                                foreach (var itemdetail in detaillist)
                                {
                                    BELTETRA.NewModels.Model.Vacation.VtResourceCheckModel checkmodel = resourcecheckService.GetResourceCheck(itemdetail.ResourceCheckCode);
                                    if (checkmodel.TotalPayable != null)
                                    {
                                        checkmodel.TotalPocket = checkmodel.TotalPayable;
                                        checkmodel.BalanceState = 2;
                                    }
                                    resourcecheckService.UpdateVtResourceById(checkmodel);
                                }
                            }
                            resourceBalanceService.Update(itemmodel);
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
                return "付款成功！";
            }
            catch (Exception)
            {
                return "付款失败！";
            }
        }
    }

    /// <summary>
    /// 中间数据类
    /// </summary>
    public class PayMentMonthModel
    {
        /// <summary>
        /// Each property passes straight through to its backing field, with no validation or
        /// defaults, so unset properties read as null.
        /// </summary>
        private BELTETRA.NewModels.Model.Vacation.CrmSupplierModel crmSupplierModel;
        /// <summary>
        /// 供应商
        /// </summary>
        public BELTETRA.NewModels.Model.Vacation.CrmSupplierModel CrmSupplierModel
        {
            get { return crmSupplierModel; }
            set { crmSupplierModel = value; }
        }
        private BELTETRA.Core.PagedList<BELTETRA.NewModels.Model.Vacation.CrmSupplierModel> crmSupplierModelList;
        /// <summary>
        /// 供应商list
        /// </summary>
        public BELTETRA.Core.PagedList<BELTETRA.NewModels.Model.Vacation.CrmSupplierModel> CrmSupplierModelList
        {
            get { return crmSupplierModelList; }
            set { crmSupplierModelList = value; }
        }
        private BELTETRA.NewModels.Model.Vacation.CommContractModel commContractModel;
        /// <summary>
        /// 合同
        /// </summary>
        public BELTETRA.NewModels.Model.Vacation.CommContractModel CommContractModel
        {
            get { return commContractModel; }
            set { commContractModel = value; }
        }


    }
}
