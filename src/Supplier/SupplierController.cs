/*
 * Drives supplier settlement screens for orders. It lists orders awaiting settlement, shows the
 * settlement and payment-request pages, and records payable and receivable transfers against a
 * resource check. Actions build view models from SettlementService and TeamCheckManagerService,
 * fill dropdown data into ViewData from the Dictionary.xml file resolved through Server.MapPath,
 * and render either full pages or partial lists. Save actions such as AddResourceBalanceIsfix,
 * AddTeamResource and DeleteTeamResource write first and then return the refreshed partial list,
 * so the page can replace its list in one round trip. ResourceBalance and OutResourceBalance read
 * the posted Money and FinanceInOutMode form fields directly and answer with a script that sends
 * the browser back to the referring page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.NewModels.QModel.Vacation.OrderQModel;
using BELTETRA.Biz.Vacation.Supplier;
using BELTETRA.NewModels.QModel.Vacation.GroupQModel;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Core.Web;
using BELTETRA.Core.Tools;
using BELTETRA.Core;
using BELTETRA.Biz.Vacation.FinancialManager;
using BELTETRA.Biz.Vacation.FinancialManager.MangerService;
using BELTETRA.Biz.Vacation.GroupManager.MangerService;
using BELTETRA.NewModels;
using BELTETRA.Biz.Vacation;

namespace Vacation.Controllers.Supplier
{
    /// <summary>
    /// Each action builds its own view model, except SettlementOrder, which fills the shared _model
    /// field.
    /// </summary>
    public class SupplierController : Vacation.Controllers.Order.B2CController
    {
        #region 参数
        /// <summary>
        /// Service for settlement order queries, the settlement query source and fixed-cost batch
        /// lists.
        /// </summary>
        SettlementService _serSettlementService = new SettlementService();
        /// <summary>
        /// Only SettlementOrder fills this field; QuerySettlement takes a parameter of the same
        /// name that hides it.
        /// </summary>
        B2CQueryOrder _model = new B2CQueryOrder();
        /// <summary>
        /// Service for resource checks, payment requests (balances), non-fixed costs and team
        /// operation records.
        /// </summary>
        TeamCheckManagerService _teamCheckService = new TeamCheckManagerService();
        #endregion

        /// <summary>
        /// 待结算订单
        /// </summary>
        /// <returns></returns>
        public ActionResult SettlementOrder()
        {
            DictionaryBindData();

            // The first page opens with an empty filter model, page 1 and 10 rows; later pages
            // come through QuerySettlement with the posted filter.
            _model.OrderList = _serSettlementService.QueryOrder(new VtOrdersModel(), 1, 10);
            return View("/Views/Supplier/SettlementOrder.aspx", _model);
        }

        /// <summary>
        /// 查看查询操作
        /// </summary>
        /// <param name="_model"></param>
        /// <param name="PagedIndex"></param>
        /// <param name="PagedSize"></param>
        /// <returns></returns>
        public ActionResult QuerySettlement(B2CQueryOrder _model, int PagedIndex, int PagedSize)
        {
            // Uses the posted OrderModel as the filter, with the posted page index and size, and
            // returns only the OrderList partial so the page can swap the list in place.
            _model.OrderList = _serSettlementService.QueryOrder(_model.OrderModel, PagedIndex, PagedSize);
            return View("/Views/Supplier/OrderList.ascx", _model);
        }

        /// <summary>
        /// 结算审核
        /// </summary>
        /// <param name="code">订单编号</param>
        /// <returns></returns>
        public ActionResult SettlementCheck(string code)
        {
            // Both helpers fill the ViewData dropdowns the check page expects: resource types,
            // team order types and a resource-name list that holds only the placeholder.
            InitDateResources();
            InitData();
            B2COrderQModels _model = GetModel();
            _model.IQueryOrder = _serSettlementService.GetQuery();

            // Cost lines for the order on the model from GetModel, with dictionary values resolved
            // from Dictionary.xml.
            _model.ResourceList = _teamCheckService.GetOrderResourceList(_model.OrderModel.OrdersCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            return View("/Views/Supplier/SettlementCheck.aspx", _model);
        }

        /// <summary>
        /// 应付款项
        /// </summary>
        /// <param name="resouceCode"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActionResult SettlementRequest(string resouceCode, string code)
        {
            var _model = GetModel();
            // Picks the settlement row whose ResourceCheckCode matches; FirstOrDefault leaves
            // OrderModel null when nothing matches.
            _model.OrderModel = _serSettlementService.GetQuery().Where(a => a.ResourceCheckCode == resouceCode).FirstOrDefault();
            // Settlement-type options for the payment form; ResourceBalance later reads the chosen
            // value back from the FinanceInOutMode form field.
            ViewData["FinanceInOutMode"] = Dictionary.DictionaryBind("SuppliersSettlementType");
            return View("/Views/Supplier/SettlementCheckDetail.aspx", _model);
        }

        /// <summary>
        /// 应收款项
        /// </summary>
        /// <param name="resouceCode"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActionResult OutSettlementRequest(string resouceCode, string code)
        {
            var _model = GetModel();
            // Unlike SettlementRequest, the receivable page also gets the whole settlement query
            // in IQueryOrder.
            _model.IQueryOrder = _serSettlementService.GetQuery();
            _model.OrderModel = _serSettlementService.GetQuery().Where(a => a.ResourceCheckCode == resouceCode).FirstOrDefault();
            ViewData["FinanceInOutMode"] = Dictionary.DictionaryBind("SuppliersSettlementType");
            return View("/Views/Supplier/OutSettlementCheckDetail.aspx", _model);
        }
        #region 供应商结算

        /// <summary>
        /// 请款打印
        /// </summary>
        /// <returns></returns>
        public ActionResult PrintPaymentRequest()
        {
            #region 临时
            VTResourceBalanceService balanceService = new VTResourceBalanceService();
            List<VtResourceBalanceModel> list = balanceService.GetList(code);
            // The balance record is found by matching ResourceDrawCode to the ID query-string
            // value in the list returned by GetList.
            VtResourceBalanceModel balance = list.Where(a => a.ResourceDrawCode == Request.QueryString["ID"]).FirstOrDefault();
            // No matching balance means no settlement request has been raised yet, so the popup
            // closes with an alert instead of rendering.
            if (balance != null)
            {
                #region 数据源
                TeamTicketManagerService ticketService = new TeamTicketManagerService();
                // Reloads the balance in full by team number and draw code, then fills the
                // currency and resource names from the resource record before wrapping it in
                // TeamTicketQModel for the shared print view.
                VtResourceBalanceModel _model = ticketService.SearchResourceBalanceModel(GetOrderModel.TeamNum, Server.MapPath("~/XMLDocument/Dictionary.xml"), balance.ResourceDrawCode);
                HotResourcesModel resModel = ticketService.ResourceBalanceModel(_model.ResourceCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                _model.CurrencyValue = resModel.CurrencyName;
                _model.ResourceName = resModel.ResourcesName;
                TeamTicketQModel qModel = new TeamTicketQModel();
                qModel.ResourceBalance = _model;
                #endregion
                return View("/Views/Group/TeamTicket/PaymentRequest.aspx", qModel);
                #endregion
            }
            else
            {
                // The alert script is written straight into the response and Response.End stops it
                // there, so the View() that follows only satisfies the return type.
                Response.Write("<script>alert('很抱歉,请先发起供应商结算才能操作。');window.opener=null;self.close();</script>");
                Response.End();
                return View();
            }
        }

        /// <summary>
        /// 修改资源model(主订单使用)
        /// </summary>
        /// <param name="resourceCode">资源编号</param>
        /// <param name="orderCode">主订单编号</param>
        /// <returns></returns>
        public ActionResult ModifyResourceFixBatch(string resourceCode, string orderCode)
        {
            try
            {
                TeamCheckQModel qModel = new TeamCheckQModel();
                // Loads every fixed-cost check row for the order and resource; the loop below
                // keeps just the first as the edit model, and an empty list leaves
                // VtResourceCheckModel unset.
                qModel.ResourceList = _serSettlementService.GetTeamResourceFixList(orderCode, resourceCode, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                foreach (VtResourceCheckModel o in qModel.ResourceList)
                {
                    qModel.VtResourceCheckModel = o;
                    break;
                }
                return View("/Views/Supplier/OrderFixedBatch.aspx", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("初始化固定成本(批量)修改");
                throw ex;
            }
        }

        /// <summary>
        /// 修改资源model(主订单使用)
        /// </summary>
        /// <param name="qModel">资源实体</param>
        /// <returns></returns>
        public ActionResult UpdateResourceFixBatch(TeamCheckQModel qModel)
        {
            try
            {
                // Saves the single posted check model in batch mode; the short text reply only
                // signals success, while failures are logged and rethrown.
                _teamCheckService.UpdateResourceCheckBatch(qModel.VtResourceCheckModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return Content("dd");
            }
            catch (Exception ex)
            {
                ex.WriteLog("(批量)修改固定成本");
                throw ex;
            }
        }

        /// <summary>
        /// 请款
        /// </summary>
        /// <param name="teamCode">团队编号</param>
        /// <param name="resourceCode">资源编号</param>
        /// <param name="totalPrice">请款总额</param>
        /// <param name="resourceCheckCode">资源检查编号</param>
        /// <param name="Isfix">是否固定 1是 0否</param>
        /// <returns></returns>
        public ActionResult ModifyResourceBalanceSupply(string teamCode, string resourceCode, decimal? totalPrice, decimal? totalPocket, string resourceCheckCode, string Isfix)
        {
            try
            {
                // Fills the settlement-type dropdown in ViewData before the form renders.
                InitDateResourceBalance();
                HotResourcesModel resourceModel = _teamCheckService.GetHotResourcesByCode(resourceCode);
                TeamCheckQModel qModel = new TeamCheckQModel();
                // An unknown resource code skips all of this and renders the form with an empty
                // model.
                if (resourceModel != null)
                {
                    qModel.VtResourceCheckModel = new VtResourceCheckModel() { TeamNum = teamCode, ResourcesCode = resourceModel.ResourcesCode, ResourcesName = resourceModel.ResourcesName, SupplierName = resourceModel.SupplierName, SupplierCode = resourceModel.Supplier, ResourceCheckCode = resourceCheckCode };
                    // Earlier requests for this team, resource and check, used both to flag that
                    // requests exist and to sum the unpaid ones.
                    qModel.ResourceBalanceList = _teamCheckService.SearchResourceBalanceSupply(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"), resourceCode, resourceCheckCode);
                    qModel.VtResourceCheckModel.TotalPrice = totalPrice;
                    qModel.VtResourceCheckModel.TotalPocket = totalPocket;
                    decimal? totalMoney = 0;
                    qModel.ResourceBalance = new VtResourceBalanceModel();
                    qModel.ResourceBalance.isMoney = "";
                    // isMoney becomes "1" as soon as one earlier request exists; only requests
                    // with DrawState 0 count toward totalMoney.
                    foreach (VtResourceBalanceModel m in qModel.ResourceBalanceList)
                    {
                        qModel.ResourceBalance.isMoney = "1";
                        if (m.DrawState == 0)
                        {
                            // With decimal? arithmetic, one null DrawMoney makes totalMoney null
                            // for the rest of the loop, and the ?? 0 below then counts the whole
                            // sum as zero.
                            totalMoney = totalMoney + m.DrawMoney;
                        }
                    }
                    qModel.VtResourceCheckModel.PayTotalPrice = totalMoney;
                    // The suggested amount is what remains. For totalPrice 1000, totalPocket 200
                    // and unpaid requests of 300 and 100, DrawMoney is 1000 - 200 - 400 = 400. A
                    // missing price or pocket counts as 0.
                    qModel.ResourceBalance.DrawMoney = (totalPrice ?? 0) - (totalPocket ?? 0) - (totalMoney ?? 0);
                    qModel.ResourceBalance.ExchangeRate = resourceModel.Exchange_rate;
                    // Carries the fixed flag ("1" or "0") into the posted form model.
                    qModel.ResourceBalance.isFix = Isfix;
                }
                return View("/Views/Supplier/AddPayoutSupplyS.aspx", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("申请请款");
                throw ex;
            }
        }

        /// <summary>
        /// 保存非固定请款
        /// </summary>
        /// <param name="qModel">请款实体</param>
        /// <returns></returns>
        public ActionResult AddResourceBalanceIsfix(TeamCheckQModel qModel)
        {
            try
            {
                // Marks the request with isTicket 1 before saving; after the save, the refreshed
                // request list for the same team, resource and check is returned.
                qModel.ResourceBalance.isTicket = 1;
                _teamCheckService.AddResourceBalance(qModel.ResourceBalance, Server.MapPath("~/XMLDocument/Dictionary.xml"), 1);
                return SerachResourceBalance(qModel.ResourceBalance.TeamNum, qModel.ResourceBalance.ResourceCode, qModel.ResourceBalance.ResourceCheckCode);
            }
            catch (Exception ex)
            {
                ex.WriteLog("非固定申请请款");
                throw ex;
            }
        }

        /// <summary>
        /// 查询请款记录
        /// </summary>
        /// <returns></returns>
        public ActionResult SerachResourceBalance(string teamCode, string resourceCode, string resourceCheckCode)
        {
            try
            {
                // Unlike ModifyResourceBalanceSupply, the total here adds every request whatever
                // its DrawState, and is passed to the list view as PayTotalPrice.
                TeamCheckQModel qModel = new TeamCheckQModel() { ResourceBalanceList = _teamCheckService.SearchResourceBalance(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"), resourceCode, resourceCheckCode) };
                decimal? totalMoney = 0;
                foreach (VtResourceBalanceModel m in qModel.ResourceBalanceList)
                {
                    totalMoney = totalMoney + m.DrawMoney;
                }
                qModel.VtResourceCheckModel = new VtResourceCheckModel() { PayTotalPrice = totalMoney };
                return View("/Views/Supplier/PayoutListS.ascx", qModel);

            }
            catch (Exception ex)
            {
                ex.WriteLog("请款记录查询");
                throw ex;
            }
        }

        /// <summary>
        /// 根据code查询资源信息
        /// </summary>
        /// <param name="code">资源编号</param>
        /// <param name="type">资源类型</param>
        /// <returns></returns>
        public ActionResult SearchResourceBycode(string code, int type)
        {
            try
            {
                // This XML reader is used only to turn the numeric currency into its display name.
                XMLTools _xmlTools = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                B2COrderQModels _model = new B2COrderQModels();
                _model.ResourcesModel = _teamCheckService.GetHotResourcesByCode(code);
                // A code that finds no resource gets a blank resource of the requested type, so
                // the form still renders.
                if (_model.ResourcesModel != null)
                    _model.ResourcesModel.CurrencyName = _xmlTools.GetDictionary("ResourcesCurrencyType", _model.ResourcesModel.Currency.ToString());
                else
                    _model.ResourcesModel = new HotResourcesModel() { ResourcesType = type };

                // Resource-name dropdown for the type, headed by an empty "--请选择--" choice so
                // nothing is selected by default.
                IList<SysDictionary> list = _teamCheckService.GetResourcesList(type);
                List<SelectListItem> li = new List<SelectListItem>();
                SelectListItem item = new SelectListItem()
                {
                    Value = "",
                    Text = "--请选择--"
                };
                li.Add(item);
                foreach (SysDictionary o in list)
                {
                    item = new SelectListItem() { Value = o.Key, Text = o.Value };
                    li.Add(item);
                }
                ViewData["ResourcesNameList"] = li;
                InitDateResources();
                // A new B2COrderQModels may carry no check model, so one is created before the
                // reserve price is copied into TotalPayable; for the blank resource it is whatever
                // a new HotResourcesModel holds.
                if (_model.ResourceCheckModel == null)
                    _model.ResourceCheckModel = new VtResourceCheckModel();
                _model.ResourceCheckModel.TotalPayable = _model.ResourcesModel.ReservePrice;
                return View("/Views/Supplier/OrderSubCAdd.ascx", _model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("根据资源code获取资源");
                throw ex;
            }
        }

        /// <summary>
        /// 根据类型查询资源名称
        /// </summary>
        /// <param name="type">资源类型</param>
        /// <returns></returns>
        public ActionResult SearchResourceName(int type)
        {
            try
            {
                // Same form as SearchResourceBycode, but with an empty resource of the chosen type
                // and no price prefilled.
                B2COrderQModels _model = new B2COrderQModels();
                _model.ResourcesModel = new HotResourcesModel();
                _model.ResourcesModel.ResourcesType = type;
                IList<SysDictionary> list = _teamCheckService.GetResourcesList(type);
                List<SelectListItem> li = new List<SelectListItem>();
                SelectListItem item = new SelectListItem()
                {
                    Value = "",
                    Text = "--请选择--"
                };
                li.Add(item);
                foreach (SysDictionary o in list)
                {
                    item = new SelectListItem() { Value = o.Key, Text = o.Value };
                    li.Add(item);
                }
                ViewData["ResourcesNameList"] = li;
                InitDateResources();
                return View("/Views/Supplier/OrderSubCAdd.ascx", _model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("添加非固定成本");
                throw ex;
            }
        }

        /// <summary>
        /// 保存非固定成本
        /// </summary>
        /// <param name="model">资源实体</param>
        /// <returns></returns>
        public ActionResult AddTeamResource(B2COrderQModels model)
        {
            try
            {
                // Saves the posted check model, then reloads the cost list by the posted order
                // code.
                _teamCheckService.AddTeamResource(model.ResourceCheckModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return SeachTeamResource(model.OrderModel.OrdersCode);
            }
            catch (Exception ex)
            {
                ex.WriteLog("添加非固定成本");
                throw ex;
            }
        }

        /// <summary>
        /// 查询非固定成本
        /// </summary>
        /// <returns></returns>
        public ActionResult SeachTeamResource(string code)
        {
            try
            {
                VTOrdersService _serOrderService = new VTOrdersService();
                B2COrderQModels _model = new B2COrderQModels();
                // The cost lines and the order itself are both looked up by the same code.
                _model.ResourceList = _teamCheckService.GetOrderResourceList(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                _model.OrderModel = _serOrderService.GetOrdersModelListByOrder(code);
                return View("/Views/Supplier/OrderSubCList.ascx", _model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("查询非固定成本");
                throw ex;
            }
        }

        /// <summary>
        /// 删除非固定成本
        /// </summary>
        /// <param name="code">非固定成本编号</param>
        /// <returns></returns>
        public ActionResult DeleteTeamResource(string code, string tramNum)
        {
            try
            {
                // A cost that already has a payment request is kept, and this message is returned
                // in place of the list.
                if (_teamCheckService.ExistResourceBalance(code))
                    return Content("抱歉，此成本已请款，无法删除！");
                _teamCheckService.DeleteTeamResource(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                // After the delete, an operation record with OpState 16 notes the removed cost
                // code against the team.
                _teamCheckService.AddTeamOperateRecord(new TeamOperateRecordModel() { TeamNum = tramNum, OpState = 16, OperatorContent = "外购删除非固定成本,成本code:" + code });
                // tramNum is passed on as the code SeachTeamResource uses to reload the list.
                return SeachTeamResource(tramNum);
            }
            catch (Exception ex)
            {
                ex.WriteLog("删除非固定成本");
                throw ex;
            }
        }

        /// <summary>
        /// 初始化数据字典
        /// </summary>
        public void InitDateResourceBalance()
        {
            // Every dropdown helper here starts with an empty-valued "--请选择--" item and then adds
            // one item per dictionary entry, with Key as the value and Value as the text.
            string xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools xml = new XMLTools(xmlPath);
            List<SelectListItem> li = new List<SelectListItem>();
            SelectListItem item = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };
            // Settlement types, stored under FinanceInOutMode so the form field posts back with
            // that name.
            IList<SysDictionary> list = xml.GetDictionaryList("SuppliersSettlementType");
            li.Add(item);
            foreach (SysDictionary o in list)
            {
                item = new SelectListItem() { Value = o.Key, Text = o.Value };
                li.Add(item);
            }
            ViewData["FinanceInOutMode"] = li;
        }

        /// <summary>
        /// 初始化数据字典
        /// </summary>
        void InitData()
        {
            string xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools xml = new XMLTools(xmlPath);
            List<SelectListItem> li = new List<SelectListItem>();
            SelectListItem item = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };
            IList<SysDictionary> list = xml.GetDictionaryList("TeamOrderType");
            li.Add(item);
            foreach (SysDictionary o in list)
            {
                item = new SelectListItem() { Value = o.Key, Text = o.Value };
                li.Add(item);
            }
            ViewData["TeamOrderTypeList"] = li;
            li = new List<SelectListItem>();
            item = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };
            li.Add(item);
            // Resource names depend on the chosen type, so this list starts with only the
            // placeholder.
            ViewData["ResourcesNameList"] = li;
        }
        /// <summary>
        /// 资源类型数据字典
        /// </summary>
        public void InitDateResources()
        {
            string xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools xml = new XMLTools(xmlPath);
            List<SelectListItem> li = new List<SelectListItem>();
            SelectListItem item = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };
            // Resource-type list used by the check page and the cost forms.
            IList<SysDictionary> list = xml.GetDictionaryList("ResourcesType");
            li.Add(item);
            foreach (SysDictionary o in list)
            {
                item = new SelectListItem() { Value = o.Key, Text = o.Value };
                li.Add(item);
            }
            ViewData["ResourcesTypeList"] = li;
        }

        /// <summary>
        /// 资源中转结算-星质版
        /// </summary>
        /// <param name="_model">参数</param>
        /// <returns></returns>
        public string ResourceBalance(B2COrderQModels _model)
        {
            // The order and the check are loaded first; the check supplies the order code and
            // check code written into the new records.
            VtOrdersModel resOrder = _SerMainOrder.GetOrder(_model.OrderModel.OrdersCode);

            VtResourceCheckModel check = _SerResourceCheck.GetResourceCheck(_model.OrderModel.ResourceCheckCode);

            VtResourceBalanceModel balanceModel = new VtResourceBalanceModel();
            // A fresh draw code from the sequence generator keys the balance and is repeated in
            // the detail row below.
            balanceModel.ResourceDrawCode = DBTools.GetSeqNo("18");
            balanceModel.FinancingType = 1; //融资类型
            balanceModel.FundType = 1; //资金类型 资源中转请款
            balanceModel.OrdersCode = check.OrdersCode;
            balanceModel.OrdersDetailCode = _SerMainOrder.GetOrderDetail(balanceModel.OrdersCode).OrderDetailCode;          
            balanceModel.OrderSource = resOrder.OrderSource;
            balanceModel.TeamNum = resOrder.TeamNum;
            balanceModel.SupplierCode = _model.OrderModel.SupplierCode;
            balanceModel.SupplierName = _model.OrderModel.SupplierName;
            // Convert turns a missing form field into 0, while non-numeric text throws
            // FormatException; Money below behaves the same way.
            balanceModel.BalanceType = Convert.ToInt32(Request.Form["FinanceInOutMode"]);
            balanceModel.BalanceDate = DateTime.Now;
            balanceModel.DrawMoney = Convert.ToDecimal(Request.Form["Money"]);//请款金额
            balanceModel.DrawState = 0;
            balanceModel.CreatedBy = GlobalContext.Current.UserInfo.EmployeeId;
            balanceModel.DrawDate = DateTime.Now;
            balanceModel.ResourceCode = _model.OrderModel.ResourcesCode;
            balanceModel.ResourceCheckCode = check.ResourceCheckCode;
            balanceModel.ExchangeRate = _model.OrderModel.Exchange_rate;
            VTResourceBalanceService balanceSer = new VTResourceBalanceService();
            // Order matters: the balance row goes in before the detail row that links it to the
            // check, and only then is the check marked with IsGetMoney 2.
            balanceSer.Insert(balanceModel);
            VtResourceBalanceDetailModel bnModel= new VtResourceBalanceDetailModel();
            bnModel.OrdersCode=check.OrdersCode;
            bnModel.ResourceCheckCode=check.ResourceCheckCode;
            bnModel.ResourceDrawCode=balanceModel.ResourceDrawCode;
            VTResourceBalanceDetailService bn = new VTResourceBalanceDetailService();
            bn.Insert(bnModel);
            VTResourceCheckService resourceCheckService = new VTResourceCheckService();
            resourceCheckService.UpdateVtResourceCheckIsGetMoney(new VtResourceCheckModel() { ResourceCheckCode = _model.OrderModel.ResourceCheckCode, IsGetMoney = 2 });
            // Returns a script string instead of an ActionResult, so the browser goes back to the
            // page the form came from.
            return RedirectToReferrerScript();
        }

        private string RedirectToReferrerScript()
        {
            // JavaScriptStringEncode escapes quotes and backslashes so the referrer stays inside
            // the single-quoted literal; with no referrer, Convert.ToString yields an empty
            // string.
            return "<script type=\"text/javascript\">location.href='" + HttpUtility.JavaScriptStringEncode(Convert.ToString(Request.UrlReferrer)) + "';</script>";
        }


        /// <summary>
        /// 修改固定资源 
        /// </summary>
        /// <param name="qModel">资源实体</param>
        /// <returns></returns>
        public ActionResult UpdateResourceFix(TeamCheckQModel qModel)
        {
            try
            {
                // Single-row counterpart of UpdateResourceFixBatch; the text reply only signals
                // success.
                _teamCheckService.UpdateResourceCheck(qModel.VtResourceCheckModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return Content("ddd");
            }
            catch (Exception ex)
            {
                ex.WriteLog("修改固定成本");
                throw ex;
            }
        }

        #endregion

        #region 资源中转应收款项


        /// <summary>
        /// 资源中转结算收款-星质版
        /// </summary>
        /// <param name="_model">参数</param>
        /// <returns></returns>
        public string OutResourceBalance(B2COrderQModels _model)
        {
            // The order and the check are loaded before the check is reused as a new record.
            VtOrdersModel resOrder = _SerMainOrder.GetOrder(_model.OrderModel.OrdersCode);
            VtResourceCheckModel check = _SerResourceCheck.GetResourceCheck(_model.OrderModel.ResourceCheckCode);
            // iModel is the same object as check, so the fields set below also change check; from
            // here on check.ResourceCheckCode holds the new number.
            VtResourceCheckModel iModel = check;
            //结算单号(自成人单)
            iModel.ResourceCheckCode = DBTools.GetSeqNo("17");
            // The copy becomes a new check with no passengers and no pocket amount, whose payable
            // is the posted Money.
            iModel.TotalPocket = 0;
            iModel.AdultManNum = 0;
            iModel.OldManNum = 0;
            iModel.ChildNum = 0;
            iModel.TotalPayable = Convert.ToDecimal(Request.Form["Money"]);
            List<BELTETRA.NewModels.Model.Vacation.VtResourceCheckModel> list = new List<VtResourceCheckModel>();
            list.Add(iModel);
            // The new check is inserted as a one-item list through AddVtResource.
            _SerResourceCheck.AddVtResource(list);
            // Only settlement type 4 also writes a balance; any other type stops after adding the
            // new check.
            if (_model.OrderModel.SettledType == 4)
            {
                VtResourceBalanceModel balanceModel = new VtResourceBalanceModel();
                balanceModel.ResourceDrawCode = DBTools.GetSeqNo("18");
                // FinancingType is 2 here, against 1 in ResourceBalance.
                balanceModel.FinancingType = 2; //融资类型
                balanceModel.FundType = 1; //资金类型 资源中转请款
                balanceModel.OrdersCode = check.OrdersCode;
                balanceModel.OrdersDetailCode = _SerMainOrder.GetOrderDetail(balanceModel.OrdersCode).OrderDetailCode;          
                balanceModel.OrderSource = resOrder.OrderSource;
                balanceModel.TeamNum = resOrder.TeamNum;
                balanceModel.SupplierCode = _model.OrderModel.SupplierCode;
                balanceModel.SupplierName = _model.OrderModel.SupplierName;
                balanceModel.BalanceType = Convert.ToInt32(Request.Form["FinanceInOutMode"]);
                balanceModel.BalanceDate = DateTime.Now;
                balanceModel.DrawMoney = Convert.ToDecimal(Request.Form["Money"]);//请款金额
                balanceModel.DrawState = 0;
                balanceModel.CreatedBy = GlobalContext.Current.UserInfo.EmployeeId;
                balanceModel.DrawDate = DateTime.Now;
                balanceModel.ResourceCode = _model.OrderModel.ResourcesCode;
                // The balance keeps the posted check code, while the detail row below takes
                // check.ResourceCheckCode, which now holds the new check's number.
                balanceModel.ResourceCheckCode = _model.OrderModel.ResourceCheckCode;
                balanceModel.ExchangeRate = _model.OrderModel.Exchange_rate;
                VTResourceBalanceService balanceSer = new VTResourceBalanceService();
                balanceSer.Insert(balanceModel);
                VtResourceBalanceDetailModel bnModel = new VtResourceBalanceDetailModel();
                bnModel.OrdersCode = check.OrdersCode;
                bnModel.ResourceCheckCode = check.ResourceCheckCode;
                bnModel.ResourceDrawCode = balanceModel.ResourceDrawCode;
                VTResourceBalanceDetailService bn = new VTResourceBalanceDetailService();
                bn.Insert(bnModel);
            }

            // Both branches end with the same script that sends the browser back to the referring
            // page.
            return RedirectToReferrerScript();
        }
        #endregion
    }
}
