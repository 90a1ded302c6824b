/*
 * Serves the B2B merchandiser role's order screens: a search page, a backlog of untreated orders,
 * the current user's in-progress and completed orders, and claiming an order. Every list action
 * fetches a page of orders from VtOrdersService and then passes the model through InitListData,
 * which attaches each order's claim record and maps PayState and OperateState codes to
 * Dictionary.xml entries. One XMLTools instance, built in the constructor from the request's
 * server path, is shared by InitData and InitListData. Claiming writes a claim record, normalises
 * the operate state and redirects to the order management page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.Biz.Common;
using BELTETRA.Biz.Vacation;
using BELTETRA.Biz.Vacation.OrderManager;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.NewModels.QModel.Vacation.OrderQModel;
using BELTETRA.QModel;

namespace Vacation.Controllers.Order.B2B
{
    /// <summary>
    /// B2B商务
    /// </summary>
    public class MerchandiserController : B2BSignBillQueryController
    {
        //订单管理
        private readonly VtOrdersService _service = new VtOrdersService();
        /// <summary>
        /// Built in the constructor from HttpContext.Current, so the controller needs an active
        /// request when it is created.
        /// </summary>
        private readonly XMLTools _tools;
        /// <summary>
        /// 构造函数
        /// </summary>
        public MerchandiserController()
        {
            _tools = new XMLTools(HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml"));
        }

        /// <summary>
        /// 向订单查询搜索框中填充数据
        /// </summary>
        private void InitData()
        {
            //订单状态
            var dictionaryList = _tools.GetDictionaryList("OrderState");
            var orderStateItems = dictionaryList.Select(temp => new SelectListItem
                {
                    Text = temp.Value,
                    Value = temp.Key
                }).ToList();
            // Each dropdown gets a placeholder with value "0", appended last and marked selected,
            // so a filter left unchosen posts 0.
            orderStateItems.Add(new SelectListItem { Text = "--请选择--", Value = "0", Selected = true });
            ViewData["OrderState"] = orderStateItems;
            //支付状态
            dictionaryList = _tools.GetDictionaryList("PayState");
            var payStateItems = dictionaryList.Select(temp => new SelectListItem
                {
                    Text = temp.Value,
                    Value = temp.Key
                }).ToList();
            payStateItems.Add(new SelectListItem { Text = "--请选择--", Value = "0", Selected = true });
            ViewData["PayState"] = payStateItems;
            //支付类型
            dictionaryList = _tools.GetDictionaryList("PayType");
            var payTypeItems = dictionaryList.Select(temp => new SelectListItem
                {
                    Text = temp.Value,
                    Value = temp.Key
                }).ToList();
            payTypeItems.Add(new SelectListItem { Text = "--请选择--", Value = "0", Selected = true });
            ViewData["PayType"] = payTypeItems;

        }

        /// <summary>
        /// 初始化页面数据
        /// </summary>
        /// <returns></returns>
        public ActionResult InitOrdersQuery()
        {
            //绑定查询条件
            InitData();
            var model = new B2BOrdersQModels();
            // The start page shows the first 10 untreated orders, the same data UntreatedOrders
            // loads, but rendered with the query view.
            model.OrderList = this._service.UntreatedOrderList(1, 10);
            InitListData(model);
            return View("MerchandiserQuery", model);
        }

        /// <summary>
        /// 初始化列表数据
        /// </summary>
        /// <param name="model">待办订单model</param>
        private void InitListData(B2BOrdersQModels model)
        {
            var ordersGetService = new VtOrdersGetService();
            foreach (var item in model.OrderList)
            {
                // Makes one claim-record lookup per order, so a page of 10 costs 10 extra service
                // calls; the two name fields receive whatever GetDictionary returns for the
                // numeric code.
                item.OrderGetModel = ordersGetService.GetModelByOrdersCode(item.OrdersCode);
                item.PayStateName = _tools.GetDictionary("PayState", item.PayState.ToString());
                item.OperateStateName = _tools.GetDictionary("OperateState", item.OperateState.ToString());
            }
        }

        /// <summary>
        /// B2B商务搜索
        /// </summary>
        /// <param name="model">订单查询条件</param>
        /// <returns>查询结果列表</returns>
        [HttpPost]
        public override ActionResult QueryOrders(B2BOrdersQModels model)
        {
            // A new search always starts at page 1; QueryOrdersPaging reruns the same filter with
            // the posted page index.
            model.OrderList = _service.QueryB2BOrderList(model.OrderModel, 1, 10);
            InitListData(model);
            return View("MerchandiserQueryList", model);
        }
        /// <summary>
        /// 搜索查询时对查询结果列表分页
        /// </summary>
        /// <param name="model">查询条件</param>
        /// <returns></returns>
        public ActionResult QueryOrdersPaging(B2BOrdersQModels model)
        {
            model.OrderList = _service.QueryB2BOrderList(model.OrderModel, model.PagedSetting.PagedIndex, 10);
            InitListData(model);
            return View("MerchandiserQueryList", model);
        }
        /// <summary>
        /// 待办列表分页
        /// </summary>
        /// <param name="model">查询条件</param>
        /// <returns></returns>
        public ActionResult BackLogOrdersPaging(B2BOrdersQModels model)
        {
            // Runs the same query and renders the same view as UntreatedOrdersPageing below.
            model.OrderList = _service.UntreatedOrderList(model.PagedSetting.PagedIndex, 10);
            InitListData(model);
            return View("MerchandiserBacklog", model);
        }
        /// <summary>
        /// B2B商务获取未处理订单
        /// </summary>
        /// <returns>订单列表视图</returns>
        public ActionResult UntreatedOrders()
        {
            var model = new B2BOrdersQModels();
            model.OrderList = _service.UntreatedOrderList(1, 10);
            InitListData(model);
            return View("MerchandiserBacklog", model);
        }
        /// <summary>
        /// 待办列表分页
        /// </summary>
        /// <param name="model">查询条件</param>
        /// <returns></returns>
        public ActionResult UntreatedOrdersPageing(B2BOrdersQModels model)
        {
            model.OrderList = _service.UntreatedOrderList(model.PagedSetting.PagedIndex, 10);
            InitListData(model);
            return View("MerchandiserBacklog", model);
        }
        /// <summary>
        /// B2B商务获取处理中订单
        /// </summary>
        /// <returns>订单列表视图</returns>
        public ActionResult ProcessingOrders()
        {
            var model = new B2BOrdersQModels();
            // Loads only orders tied to the logged-in employee's id; the same pattern is used for
            // completed orders below.
            model.OrderList = _service.ProcessingOrdersList(GlobalContext.Current.UserInfo.EmployeeId, 1);
            InitListData(model);
            return View("MerchandiserGetOrder", model);
        }

        /// <summary>
        /// B2B商务获取处理完成订单
        /// </summary>
        /// <returns>订单列表视图</returns>
        [HttpPost]
        public override ActionResult ProcessOkOrders()
        {
            var model = new B2BOrdersQModels();
            model.OrderList = _service.ProcessOkOrdersList(GlobalContext.Current.UserInfo.EmployeeId, 1);
            InitListData(model);
            return View("MerchandiserProcessOkOrders", model);
        }

        /// <summary>
        /// 获取订单方法（B2B商务接收订单）
        /// </summary>
        /// <param name="code">订单Code</param>
        /// <param name="state">订单处理状态</param>
        [AcceptVerbs(HttpVerbs.Get | HttpVerbs.Post)]
        public void GetOrder(string code, int state)
        {
            var ordersGetService = new VtOrdersGetService();
            // The claim record stores the caller's IP address, name and employee id, together with
            // the B2B business role and the GetOrder type.
            var model = new VtOrdersGetModel
                                    {
                                        OrdersGetState = (int)OrdersTypes.GetOrder,
                                        IpLocation = HttpContext.Current.Request.UserHostAddress,
                                        RoleId = RoleConstant.BtobBusiness,
                                        OrdersGetName = GlobalContext.Current.UserInfo.Name,
                                        OrdersGetEmployee = GlobalContext.Current.UserInfo.EmployeeId,
                                        OrdersCode = code,
                                        OperatState = (int)OrderStates.BtobBusiness
                                    };
            ordersGetService.AddVtOrdersGet(model);

            // An order claimed in YsCheck, CgCheck or Refunding moves to the BtobBusiness operate
            // state; any other incoming state is written back unchanged.
            if ((state == (int)OrderStates.YsCheck) || (state == (int)OrderStates.CgCheck) || (state == (int)OrderStates.Refunding))
            {
                state = (int)OrderStates.BtobBusiness;
            }

            _service.UpdateOperateState(code, state);

            // The method returns void, so the only response is this redirect to the order
            // management page with role=3.
            this.Response.Redirect("~/OrderManage/InitManagePage?code=" + code + "&role=3");
        }

        /// <summary>
        /// 外呼退改订单确认 外呼确认退改
        /// </summary>
        /// <returns></returns>
        public ActionResult TYSignOK()
        {
            // Sets the operate state to 203 and the order state to completed, then writes a
            // GetOrder history record and updates the claim entry with DeleteOrder, from
            // BtobBusiness to PhoneConfirm, before going back to the start page.
            _SerMainOrder.UpdateOrderOperateState(code, 203);
            _SerMainOrder.UpdateOrderState(code, (int)OrderStates.OrderCompleted);
            InsertOrdersRecord(code, (int)OrdersTypes.GetOrder, "将订单置为{外呼确认订单}");
            UpdateOrdersGet(code, (int)OrdersTypes.DeleteOrder, (int)OrderStates.BtobBusiness, (int)OrderStates.PhoneConfirm);
            return RedirectToAction("InitOrdersQuery");
        }
    }
}
