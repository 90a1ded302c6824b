/*
 * Serves the resource-confirmation screens for B2B vacation orders: paged order lists, a query
 * form, claiming an order, and recording how a claimed order was handled. Every list action
 * fetches orders from VtOrdersService, ten per page where the size is passed here, and then runs
 * InitListData to attach each order's claim record and its readable state names before the view
 * renders. GetOrder claims an order by writing an operation record, a claim row and operate state
 * 501, and then hands off to RedirectUrl. RedirectUrl reads the last claim state back to pick the
 * role parameter for the order-manage page. ResourceOk, ResourceLose, CreateTeamInform and
 * OutTeamInform each log a type-6 operation record and update the current employee's claim row,
 * and they report the outcome as a plain string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation;
using BELTETRA.Biz.Vacation.OrderManager;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.Model.System;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation.OrderQModel;
using Vacation.Controllers.Order.B2B;

namespace Vacation.Controllers.Order
{
    /// <summary>
    /// 资源确认管理控制器
    /// </summary>
    public class ResourceCheckController : B2BSignBillQueryController
    {
        /// <summary>
        /// Shared order service used by the list, query and claim actions; ResourceOk and
        /// ResourceLose create their own instance instead.
        /// </summary>
        readonly VtOrdersService _service;
        /// <summary>
        /// Lookup over ~/XMLDocument/Dictionary.xml that builds the filter dropdowns and turns
        /// numeric states into display names.
        /// </summary>
        private readonly XMLTools _tools;

        /// <summary>
        /// 资源确认管理
        /// </summary>
        public ResourceCheckController()
        {
            _service = new VtOrdersService();
            // The path is resolved through HttpContext.Current, so the controller has to be
            // constructed during a request where that context is set.
            _tools = new XMLTools(System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml"));
        }

        /// <summary>
        /// 资源确认管理
        /// </summary>
        private void InitData()
        {
            // Each dictionary entry's Key becomes the option value and its Value becomes the
            // visible label.
            var dictionaryList = _tools.GetDictionaryList("OrderState");
            var orderStateItems = dictionaryList.Select(temp => new SelectListItem { Text = temp.Value, Value = temp.Key }).ToList();
            // The placeholder is appended after the dictionary items, so it is the last option; it
            // is marked Selected and posts "0" when no state is chosen.
            orderStateItems.Add(new SelectListItem { Selected = true, Text = "--请选择--", Value = "0" });
            ViewData["OrderState"] = orderStateItems;

            // Reuses dictionaryList for the PayState group, following the same pattern as
            // OrderState.
            dictionaryList = _tools.GetDictionaryList("PayState");
            var payStateItems = dictionaryList.Select(temp => new SelectListItem { Text = temp.Value, Value = temp.Key }).ToList();
            payStateItems.Add(new SelectListItem { Selected = true, Text = "--请选择--", Value = "0" });
            ViewData["PayState"] = payStateItems;

            dictionaryList = _tools.GetDictionaryList("PayType");
            var payTypeItems = dictionaryList.Select(temp => new SelectListItem { Text = temp.Value, Value = temp.Key }).ToList();
            payTypeItems.Add(new SelectListItem { Selected = true, Text = "--请选择--", Value = "0" });
            ViewData["PayType"] = payTypeItems;

        }

        /// <summary>
        /// Enriches the orders in place with one GetModelByOrdersCode call each, so a ten-order
        /// page makes ten lookups; OrderList must not be null.
        /// </summary>
        void InitListData(B2BOrdersQModels model)
        {
            var getService = new VtOrdersGetService();
            foreach (var vtOrder in model.OrderList)
            {
                vtOrder.OrderGetModel = getService.GetModelByOrdersCode(vtOrder.OrdersCode);
                // The numeric states are turned into strings because the dictionary keys are
                // strings; for example, PayState 2 is looked up under the key "2".
                vtOrder.PayStateName = _tools.GetDictionary("PayState", vtOrder.PayState.ToString());
                vtOrder.OperateStateName = _tools.GetDictionary("OperateState", vtOrder.OperateState.ToString());
            }
        }


        /// <summary>
        /// 进入b2b签单确认页面
        /// </summary>
        /// <returns>b2b签单确认页面</returns>
        public ActionResult InitOrdersQuery()
        {
            // Only this entry action fills the dropdown ViewData, so the views rendered by the
            // paging actions must not rely on those entries.
            InitData();

            // Loads the first page of ten; PagingToBeConfirmOrders serves later pages but renders
            // the "ToBeConfirmOrders" view instead of "ResourceCheck".
            var result = new B2BOrdersQModels { OrderList = _service.GetToBeConfirmOrders(1, 10) };
            InitListData(result);
            return View("ResourceCheck", result);
        }
        /// <summary>
        /// 未确认订单分页
        /// </summary>
        /// <param name="pageIndex">页码</param>
        /// <returns></returns>
        public ActionResult PagingToBeConfirmOrders(int pageIndex)
        {
            // pageIndex is passed through unchecked and the page size stays fixed at 10, matching
            // the first page.
            var result = new B2BOrdersQModels { OrderList = _service.GetToBeConfirmOrders(pageIndex, 10) };
            InitListData(result);
            return View("ToBeConfirmOrders", result);
        }



        /// <summary>
        /// 进入产品经理未确认列表
        /// </summary>
        /// <returns>初始化产品经理已确认页面</returns>
        public ActionResult InitMerchandiserAffirmOrders()
        {
            // The Init and Paging actions for this list render the same view and differ only in
            // the page index, 1 here.
            var result = new B2BOrdersQModels { OrderList = _service.GetMerchandiserAffirmOrders(1, 10) };
            InitListData(result);
            return View("MerchandiserAffirmOrders", result);
        }
        /// <summary>
        /// 未确认订单分页
        /// </summary>
        /// <param name="pageIndex">页码</param>
        /// <returns></returns>
        public ActionResult PagingMerchandiserAffirmOrders(int pageIndex)
        {
            var result = new B2BOrdersQModels { OrderList = _service.GetMerchandiserAffirmOrders(pageIndex, 10) };
            InitListData(result);
            return View("MerchandiserAffirmOrders", result);
        }


        /// <summary>
        /// 进入待出团列表
        /// </summary>
        /// <returns>初始化待出团页面</returns>
        public ActionResult InitToBeOutTeamOrders()
        {
            // Same shape as the other lists: the first page of ten, enriched and then rendered
            // with the view its paging action also uses.
            var result = new B2BOrdersQModels { OrderList = _service.GetToBeOutTeamOrders(1, 10) };
            InitListData(result);
            return View("ToBeOutTeamOrders", result);
        }
        /// <summary>
        /// 待出团订单分页
        /// </summary>
        /// <returns></returns>
        public ActionResult PagingToBeOutTeamOrders(int pageIndex)
        {
            var result = new B2BOrdersQModels { OrderList = _service.GetToBeOutTeamOrders(pageIndex, 10) };
            InitListData(result);
            return View("ToBeOutTeamOrders", result);
        }


        /// <summary>
        /// 待结算列表
        /// </summary>
        /// <returns>待结算视图</returns>
        public ActionResult SettlementOrders()
        {
            // Starts the settlement list on page 1; PagingToSettlementOrders returns later pages
            // through the same view.
            var result = new B2BOrdersQModels { OrderList = _service.GetToSettlementOrders(1, 10) };
            InitListData(result);
            return View("SettlementOrders", result);
        }
        /// <summary>
        /// 待结算订单分页
        /// </summary>
        /// <returns></returns>
        public ActionResult PagingToSettlementOrders(int pageIndex)
        {
            var result = new B2BOrdersQModels { OrderList = _service.GetToSettlementOrders(pageIndex, 10) };
            InitListData(result);
            return View("SettlementOrders", result);
        }

        /// <summary>
        /// Overrides the base query so that it uses QueryResourceOrders; PagedSetting must be bound
        /// from the posted form because its PagedIndex is read directly.
        /// </summary>
        [HttpPost]
        public override ActionResult QueryOrders(B2BOrdersQModels model)
        {
            model.OrderList = _service.QueryResourceOrders(model.OrderModel, model.PagedSetting.PagedIndex);
            InitListData(model);
            return View("QueryOrderList", model);

        }


        /// <summary>
        /// 待处理订单(pageIndex)
        /// </summary>
        /// <returns>资源确认处理页面</returns>
        public ActionResult PendingOrder(int pageIndex)
        {
            // Lists the orders tied to the logged-in employee; only a page index is passed here,
            // so the service decides the page size.
            var result = new B2BOrdersQModels { OrderList = _service.GetOrdersByEmployeeId(GlobalContext.Current.UserInfo.EmployeeId, pageIndex) };
            InitListData(result);

            return View("PendingOrder", result);
        }

        /// <summary>
        /// 已处理的订单(pageIndex)
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <returns>资源确认已处理页面</returns>
        public ActionResult ResourceOkOrders(int pageIndex)
        {
            // Mirrors PendingOrder for the same employee but uses GetProcessedOrders and the
            // "ResourceCheckOk" view.
            var result = new B2BOrdersQModels { OrderList = _service.GetProcessedOrders(GlobalContext.Current.UserInfo.EmployeeId, pageIndex) };
            InitListData(result);
            return View("ResourceCheckOk", result);
        }


        /// <summary>
        /// 领取
        /// </summary>
        /// <param name="code"></param>
        [AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post)]
        public void GetOrder(string code)
        {
            var getService = new VtOrdersGetService();
            // The claim row records state 1, the caller's IP, a fixed role id, the current user
            // and operate state 501.
            var getModel = new VtOrdersGetModel
                               {
                                   OrdersGetState = 1,
                                   IpLocation = System.Web.HttpContext.Current.Request.UserHostAddress,
                                   RoleId = "CCF6E586-55E5-4C45-924A-202A57969865",
                                   OrdersGetName = GlobalContext.Current.UserInfo.Name,
                                   OrdersGetEmployee = GlobalContext.Current.UserInfo.EmployeeId,
                                   OrdersCode = code,
                                   OperatState = 501
                               };
            var vtOrdersRecordService = new VtOrdersRecordService();
            // Operation type 6 is shared by every action in this controller; only OperateContent
            // tells the entries apart.
            var recordModel = new VtOrdersRecordModel
                                  {
                                      OrdersCode = code,
                                      OperateIp = Request.UserHostAddress,
                                      OperateName = GlobalContext.Current.UserInfo.Name,
                                      OperateId = GlobalContext.Current.UserInfo.EmployeeId,
                                      OperateDate = DateTime.Now,
                                      OperateType = 6,
                                      OperateContent = "同业资源已领用。"
                                  };
            // The record, the claim row and the order state are written by separate calls, so if a
            // later call throws, the earlier writes stay in place.
            vtOrdersRecordService.AddOrderRecord(recordModel);
            getService.AddVtOrdersGet(getModel);

            // Keeps the order's operate state equal to the 501 just stored on the claim row.
            _service.UpdateOperateState(code, 501);

            // Because the newest claim row carries 501, RedirectUrl normally sends the user on
            // with role=11; the action returns void and the redirect is the response.
            RedirectUrl(code);
        }

        /// <summary>
        /// 领取完成或放弃领取后，重定向操作页面
        /// </summary>
        /// <param name="code"></param>
        public void RedirectUrl(string code)
        {
            var getService = new VtOrdersGetService();
            // Maps the last claim state to a role: 501 gives 11, 201 gives 12 and 401 gives 13;
            // any other state sets no redirect, and the void action sends an empty response.
            var state = getService.GetLastState(code);
            if (state == 501)
            {
                // Response.Redirect(string) ends the response by default, so once one branch
                // matches, the later checks do not run.
                System.Web.HttpContext.Current.Response.Redirect("~/OrderManage/InitManagePage?code=" + code + "&role=11");
            }
            if (state == 201)
            {
                System.Web.HttpContext.Current.Response.Redirect("~/OrderManage/InitManagePage?code=" + code + "&role=12");
            }
            if (state == 401)
            {
                System.Web.HttpContext.Current.Response.Redirect("~/OrderManage/InitManagePage?code=" + code + "&role=13");
            }

        }

        /// <summary>
        /// 确认资源
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string ResourceOk(string code)
        {
            // Any exception from the three writes is logged and reported as "Lose"; success
            // returns "ok", and callers compare these literal strings.
            try
            {

                var vtOrdersService = new VtOrdersService();
                var vtOrdersRecordService = new VtOrdersRecordService();
                var getService = new VtOrdersGetService();
                var recordModel = new VtOrdersRecordModel
                {
                    OrdersCode = code,
                    OperateIp = Request.UserHostAddress,
                    OperateName = GlobalContext.Current.UserInfo.Name,
                    OperateId = GlobalContext.Current.UserInfo.EmployeeId,
                    OperateDate = DateTime.Now,
                    OperateType = 6,
                    OperateContent = "同业资源已确认资源存在。"
                };
                vtOrdersRecordService.AddOrderRecord(recordModel);
                // Sets operate state 503; ResourceLose follows the same steps but writes 504 and
                // logs the "resource does not exist" message.
                vtOrdersService.UpdateOperateState(code, 503);
                // Updates the current employee's claim row for this order with two zero arguments;
                // all four outcome actions make this same call.
                getService.UpdateOrdersGet(code, GlobalContext.Current.UserInfo.EmployeeId, 0, 0);
                return "ok";
            }
            catch (Exception exc)
            {
                exc.WriteLog();
                return "Lose";
            }
        }


        /// <summary>
        /// 确认资源审核
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string ResourceLose(string code)
        {
            // Same steps as ResourceOk except for the record text and the operate state, 504.
            try
            {
                var vtOrdersService = new VtOrdersService();
                var vtOrdersRecordService = new VtOrdersRecordService();
                var getService = new VtOrdersGetService();
                var recordModel = new VtOrdersRecordModel
                                      {
                                          OrdersCode = code,
                                          OperateIp = Request.UserHostAddress,
                                          OperateName = GlobalContext.Current.UserInfo.Name,
                                          OperateId = GlobalContext.Current.UserInfo.EmployeeId,
                                          OperateDate = DateTime.Now,
                                          OperateType = 6,
                                          OperateContent = "同业资源已确认资源不存在。"
                                      };
                vtOrdersRecordService.AddOrderRecord(recordModel);
                vtOrdersService.UpdateOperateState(code, 504);
                getService.UpdateOrdersGet(code, GlobalContext.Current.UserInfo.EmployeeId, 0, 0);
                return "ok";
            }
            catch (Exception exc)
            {
                exc.WriteLog();
                return "Lose";
            }
        }


        /// <summary>
        /// 确认制作成团通知书
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string CreateTeamInform(string code)
        {
            // Unlike ResourceOk, this leaves the order's operate state unchanged, and it reports
            // "true" or "false" rather than "ok" or "Lose".
            try
            {
                var vtOrdersRecordService = new VtOrdersRecordService();
                var getService = new VtOrdersGetService();
                var recordModel = new VtOrdersRecordModel
                {
                    OrdersCode = code,
                    OperateIp = Request.UserHostAddress,
                    OperateName = GlobalContext.Current.UserInfo.Name,
                    OperateId = GlobalContext.Current.UserInfo.EmployeeId,
                    OperateDate = DateTime.Now,
                    OperateType = 6,
                    OperateContent = "同业资源制作成团通知书。"
                };
                vtOrdersRecordService.AddOrderRecord(recordModel);
                getService.UpdateOrdersGet(code, GlobalContext.Current.UserInfo.EmployeeId, 0, 0);
                return "true";
            }
            catch (Exception exc)
            {
                exc.WriteLog();
                return "false";
            }

        }

        /// <summary>
        /// 确认出团通知书
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string OutTeamInform(string code)
        {
            // Identical to CreateTeamInform apart from the logged message.
            try
            {
                var vtOrdersRecordService = new VtOrdersRecordService();
                var getService = new VtOrdersGetService();
                var recordModel = new VtOrdersRecordModel
                {
                    OrdersCode = code,
                    OperateIp = Request.UserHostAddress,
                    OperateName = GlobalContext.Current.UserInfo.Name,
                    OperateId = GlobalContext.Current.UserInfo.EmployeeId,
                    OperateDate = DateTime.Now,
                    OperateType = 6,
                    OperateContent = "同业资源制作出团通知书。"
                };
                vtOrdersRecordService.AddOrderRecord(recordModel);
                getService.UpdateOrdersGet(code, GlobalContext.Current.UserInfo.EmployeeId, 0, 0);
                return "true";
            }
            catch (Exception exc)
            {
                exc.WriteLog();
                return "false";
            }

        }

        /// <summary>
        /// Overrides the inherited GET action and builds the manage model for the inherited code
        /// through _orderManage, using the same dictionary file.
        /// </summary>
        [HttpGet]
        public override ActionResult ModifyOrder()
        {

            var result = _orderManage.InitData(code, this.Server.MapPath("~/XMLDocument/Dictionary.xml"));
            result.B2CModel = this.GetModel();
            // Falls back to role "3" when MyRole is null or empty.
            result.MyRole = MyRole.IsNullOrEmpty() ? "3" : MyRole;


            //展现按钮
            ShowButton();

            // Uses an absolute view path because the view sits under OrderManage rather than this
            // controller's view folder.
            return View("/Views/OrderManage/B2BOrderManage.aspx", result);
        }
    }

}
