/*
 * Serves the store-side order list pages for the signing-bill workflow, and records when an
 * employee claims an order. Each list action asks VtOrdersService for one page of ten orders and
 * fills in state display names from the XML dictionary. It then renders a named view. Paging
 * actions take the page index from the posted model's PagedSetting. InitData fills the three
 * dropdown sources, and only InitPage calls it. GetOrder maps the incoming state, writes a claim
 * row and an operation log, and updates the order's operate state. It then redirects to the order
 * manage page with a role flag taken from the mapped state.
 */
using BELTETRA.Biz.Vacation;
using BELTETRA.Biz.Vacation.OrderManager;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.NewModels.QModel.Vacation.OrderQModel;
using BELTETRA.Web.MVC;
using BELTETRA.Web.MVC.Controllers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;


namespace Vacation.Controllers.Order.B2B.ShopOrderManage
{
    /// <summary>
    /// B2B门店订单签证单查询
    /// </summary>
    public class ShopOrderSignQueryController : BaseController
    {
        #region field

        /// <summary>
        /// Order query service shared by every action in this controller, created once per
        /// controller instance.
        /// </summary>
        private readonly VtOrdersService _service;
        /// <summary>
        /// Dictionary reader that maps a category and key to display text, used for the dropdowns
        /// and the state names.
        /// </summary>
        private readonly XMLTools _tools;

        #endregion

        #region ctor

        public ShopOrderSignQueryController()
        {
            _service = new VtOrdersService();
            // The dictionary file path is resolved against the application root through the
            // current request's server utility.
            _tools = new XMLTools(System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml"));
        }

        #endregion

        #region method

        /// <summary>
        /// Each of the three dropdown sources gets a "please select" entry with value "0" and
        /// Selected set to true. It is appended after the dictionary entries, so it is the last
        /// item in each list.
        /// </summary>
        private void InitData()
        {
            //订单状态
            var orderStateList = _tools.GetDictionaryList("OrderState");
            // The dictionary key becomes the option value and the dictionary value becomes the
            // display text.
            var orderStateItems = orderStateList.Select(temp => new SelectListItem() { Text = temp.Value, Value = temp.Key }).ToList();
            //添加默认
            orderStateItems.Add(new SelectListItem() { Value = "0", Text = "--请选择--", Selected = true });
            ViewData["OrderState"] = orderStateItems;

            //支付状态
            var payStateList = _tools.GetDictionaryList("PayState");
            var payStateItems = payStateList.Select(temp => new SelectListItem() { Text = temp.Value, Value = temp.Key }).ToList();
            //添加默认
            payStateItems.Add(new SelectListItem() { Value = "0", Text = "--请选择--", Selected = true });
            ViewData["PayState"] = payStateItems;

            //支付方式
            var payTypeList = _tools.GetDictionaryList("PayType");
            var payTypeItems = payTypeList.Select(temp => new SelectListItem() { Text = temp.Value, Value = temp.Key }).ToList();
            //添加默认
            payTypeItems.Add(new SelectListItem() { Value = "0", Text = "--请选择--", Selected = true });
            ViewData["PayType"] = payTypeItems;
        }

        /// <summary>
        /// Sets PayStateName and OperateStateName on each order in place, using the numeric state
        /// converted to a string as the dictionary key. OrderList must already be filled before
        /// this runs.
        /// </summary>
        private void InitListData(B2BOrdersQModels model)
        {



            foreach (VtOrdersModel item in model.OrderList)
            {
                item.PayStateName = _tools.GetDictionary("PayState", item.PayState.ToString());
                item.OperateStateName = _tools.GetDictionary("OperateState", item.OperateState.ToString());

            }
        }

        #endregion

        #region actionresult

        /// <summary>
        /// The only action that fills the dropdowns. Its list is the first page of team orders, ten
        /// rows.
        /// </summary>
        public ActionResult InitPage()
        {
            InitData();
            var model = new B2BOrdersQModels { OrderList = _service.ShopQueryTeamOrders(1, 10) };
            InitListData(model);
            return View("ShopSignBillQuery", model);
        }

        public ActionResult TeamOrders()
        {
            var model = new B2BOrdersQModels { OrderList = _service.ShopQueryTeamOrders(1, 10) };
            InitListData(model);
            return View("ShopSignBillTeamOrders", model);
        }

        public ActionResult TeamOrdersPaging(B2BOrdersQModels model)
        {
            // Page size stays at 10 so that paged results line up with the first page loaded by
            // TeamOrders.
            model.OrderList = _service.ShopQueryTeamOrders(model.PagedSetting.PagedIndex, 10);
            InitListData(model);

            return View("ShopSignBillTeamOrders", model);
        }


        public ActionResult OutTeamOrders()
        {
            var model = new B2BOrdersQModels { OrderList = _service.ShopQueryOutTeamOrders(1, 10) };
            InitListData(model);
            return View("ShopSignBillOutTeamOrders", model);
        }

        public ActionResult OutTeamOrdersPaging(B2BOrdersQModels model)
        {
            model.OrderList = _service.ShopQueryOutTeamOrders(model.PagedSetting.PagedIndex, 10);
            InitListData(model);

            return View("ShopSignBillOutTeamOrders", model);
        }

        /// <summary>
        /// 待领取订单列表
        /// </summary>
        /// <returns></returns>
        public ActionResult PendingOrders()
        {
            // The list is limited to the current employee by passing their EmployeeId to the
            // service.
            var model = new B2BOrdersQModels()
            {
                OrderList = _service.ShopQueryMyGetOrder(GlobalContext.Current.UserInfo.EmployeeId, 1, 10)
            };

            InitListData(model);

            return View("ShopSignBillQueryMyGetOrder", model);
        }

        /// <summary>
        /// 已经领取订单列表
        /// </summary>
        /// <returns></returns>
        public ActionResult ProcessOkOrders()
        {
            var model = new B2BOrdersQModels()
            {
                OrderList = _service.ShopQueryMyDisposeOrders(GlobalContext.Current.UserInfo.EmployeeId, 1, 10)
            };

            InitListData(model);

            return View("ShopSignBillProcessOkOrders", model);
        }

        public ActionResult ProcessOkOrdersPaging(B2BOrdersQModels model)
        {
            model.OrderList = _service.ShopQueryMyDisposeOrders(
                GlobalContext.Current.UserInfo.EmployeeId,
                 model.PagedSetting.PagedIndex, 10);

            InitListData(model);

            return View("ShopSignBillProcessOkOrders", model);
        }

        public ActionResult QueryOrders(B2BOrdersQModels model)
        {
            model.OrderList = _service.ShopQueryAllOrdes(model.OrderModel, 1, 10);

            InitListData(model);

            return View("ShopSignBillQueryList", model);
        }

        public ActionResult QueryOrderPaging(B2BOrdersQModels model)
        {
            model.OrderList = _service.ShopQueryAllOrdes(model.OrderModel, model.PagedSetting.PagedIndex, 10);

            InitListData(model);

            return View("ShopSignBillQueryList", model);
        }

        /// <summary>
        /// Claims an order for the current user. The state is mapped first, so the claim row, the
        /// order update and the redirect role all use the mapped value. It returns nothing; the
        /// response is the redirect.
        /// </summary>
        public void GetOrder(string code, int state)
        {
            VtOrdersGetService getService = new VtOrdersGetService();
            // States 407, 602 and 503 become 601, and states 408 and 605 become 604. Any other
            // state passes through unchanged. For example, 602 becomes 601 with role "1", while
            // 605 becomes 604 with role "2".
            switch (state)
            {
                case 407:
                case 602:
                case 503:
                    state = 601;
                    break;
            }
            if (state == 408 || state == 605)
            {
                state = 604;
            }

            // Every claim is stored with OrdersGetState 1 and the same fixed RoleId, along with
            // the client's host address.
            VtOrdersGetModel getModel = new VtOrdersGetModel()
            {
                OrdersGetState = 1,
                IpLocation = System.Web.HttpContext.Current.Request.UserHostAddress,

                RoleId = "FE64ED99-9740-4D5E-A4A0-CBD1ABF1BE78",
                OrdersGetName = GlobalContext.Current.UserInfo.Name,
                OrdersGetEmployee = GlobalContext.Current.UserInfo.EmployeeId,
                OrdersCode = code,
                OperatState = state,
            };
            // The claim row and the operation log, type 6, are written before the order's operate
            // state changes.
            getService.AddOrdersGet(getModel);
            VtOrdersRecordService orderRecord = new VtOrdersRecordService();
            VtOrdersRecordModel orderRecordModel = new VtOrdersRecordModel()
            {
                OrdersCode = code,
                OperateIp = Request.UserHostAddress,
                OperateName = GlobalContext.Current.UserInfo.Name,
                OperateId = GlobalContext.Current.UserInfo.EmployeeId,
                OperateDate = DateTime.Now,
                OperateType = 6,
                OperateContent = "同业资源已领用。"
            };
            orderRecord.AddOrderRecord(orderRecordModel);

            _service.UpdateOperateState(code, state);
            // Role "1" is chosen only for mapped state 601. Every other state, including 604,
            // gives "2".
            string role = state == 601 ? "1" : "2";
            // Redirects through HttpContext.Current instead of returning an ActionResult, passing
            // the order code and role in the query string.
            System.Web.HttpContext.Current.Response.Redirect(
                         string.Format("~/OrderManage/InitManagePage?code={0}&role={1}", code, role)
                         );

        }
        #endregion
    }
}
