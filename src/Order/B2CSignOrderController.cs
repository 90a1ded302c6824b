/*
 * Builds the B2C signed-order pages: an index with four order lists, paged partials for each list,
 * a combined search, the edit page with its action buttons, and the "processing complete" action.
 * Every list or search action makes a new B2CQueryOrder and tags it with this controller's name.
 * It fills only the list it needs from _SerOrderservice and renders a shared partial under
 * /Views/Order/CommonHtmlControl/QueryOrder. SearchOrder queries with parameters and then applies
 * date-range and product-name filters in memory before paging. ShowButton builds the buttons from
 * the order's state, its payments, its get records, its proceeds and its out-group file, and
 * stores them in ViewData["ShowBtn"]. The buttons point at SingOK or at B2CSubPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Pager;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using System.Web;
using System.Data;
using System.Web.UI.WebControls;
using BELTETRA.NewModels.QModel.Vacation.OrderQModel;

namespace Vacation.Controllers.Order
{
    /// <summary>
    /// Inherits the services, the current order code, GetModel, GetOrderModel and the logging
    /// helpers from B2CController.
    /// </summary>
    public class B2CSignOrderController : B2CController
    {
        protected string ControllerName = "B2CSignOrder";
        public B2CSignOrderController()
        {
            // Field initializers run before this body, so Action receives "B2CSignOrder".
            Action = ControllerName;
        }

        [HttpGet]
        public override ActionResult ModifyOrder()
        {
            // The model from ShowButton is the view model, and the buttons travel in
            // ViewData["ShowBtn"].
            return View(_currentPageUrl + "ModifySignOrder.aspx", ShowButton());
        }

        /// <summary>
        /// 订单首页
        /// </summary>
        public ActionResult SignOrderIndex()
        {
            // Dictionary data is bound here for the index, not in the constructor.
            DictionaryBindData();
            //初始化数据
            B2CQueryOrder OrderModel = new B2CQueryOrder();
            OrderModel.Action = ControllerName;
            // Each list starts at page 1 with 10 rows; the disposal and complete lists are also
            // limited to the current employee.
            OrderModel.OrderList = _SerOrderservice.GetProcessingSignOrdersList(1, 10);
            OrderModel.DisposalOrderList = _SerOrderservice.GetDisposalSignOrdersList(1, 10, GlobalContext.Current.UserInfo.EmployeeId);
            // An empty paged list, so the search result area starts blank.
            OrderModel.QueryOrderList = new PagedList<VtOrdersModel>();
            OrderModel.CompleteOrderList = _SerOrderservice.GetCompleteSignOrdersList(1, 10, GlobalContext.Current.UserInfo.EmployeeId);
            OrderModel.OutGroupOrderList = _SerOrderservice.GetOutGroupSignOrdersList(1, 10);

            return View(_currentPageUrl + "SignOrderIndex.aspx", OrderModel);
        }
        /// <summary>
        /// 统一操作计划
        /// </summary>
        [HttpPost]
        public override ActionResult ProcessingOrderSetPage(int PagedIndex)
        {
            // Each paging action builds a new model holding only its own list and returns the
            // shared partial, not a full page.
            B2CQueryOrder OrderModel = new B2CQueryOrder();
            OrderModel.Action = ControllerName;
            OrderModel.OrderList = _SerOrderservice.GetProcessingSignOrdersList(PagedIndex, 10);
            return this.PartialView("/Views/Order/CommonHtmlControl/QueryOrder/ProcessingOrdersList.ascx", OrderModel);
        }
        [HttpPost]
        public ActionResult OutGroupOrderSetPage(int PagedIndex)
        {
            B2CQueryOrder OrderModel = new B2CQueryOrder();
            OrderModel.Action = ControllerName;
            OrderModel.OutGroupOrderList = _SerOrderservice.GetOutGroupSignOrdersList(PagedIndex, 10);
            return this.PartialView("/Views/Order/CommonHtmlControl/QueryOrder/OutGroupOrdersList.ascx", OrderModel);
        }
        /// <summary>
        /// 处理中订单查询
        /// </summary>
        [HttpPost]
        public override ActionResult DisposalOrderSetPage(int PagedIndex)
        {
            B2CQueryOrder OrderModel = new B2CQueryOrder();
            OrderModel.Action = ControllerName;
            OrderModel.DisposalOrderList = _SerOrderservice.GetDisposalSignOrdersList(PagedIndex, 10, GlobalContext.Current.UserInfo.EmployeeId);
            return this.PartialView("/Views/Order/CommonHtmlControl/QueryOrder/DisposalOrder.ascx", OrderModel);
        }
        /// <summary>
        /// 已处理订单查询
        /// </summary>
        [HttpPost]
        public override ActionResult CompleteSetPage(int PagedIndex)
        {
            B2CQueryOrder OrderModel = new B2CQueryOrder();
            OrderModel.Action = ControllerName;
            OrderModel.CompleteOrderList = _SerOrderservice.GetCompleteSignOrdersList(PagedIndex, 10, GlobalContext.Current.UserInfo.EmployeeId);
            return this.PartialView("/Views/Order/CommonHtmlControl/QueryOrder/CompleteOrder.ascx", OrderModel);
        }

        /// <summary>
        /// 综合性查询
        /// </summary>
        /// <returns></returns>
        public override ActionResult SearchOrder(VtOrdersModel _model, int PagedIndex)
        {
            B2CQueryOrder OrderModel = new B2CQueryOrder();
            OrderModel.Action = ControllerName;           
            // Numeric fields are passed as strings through ToString, so an unset int is sent as
            // "0" and not left empty.
            Parameter[] listParam = {    new Parameter("OrdersCode", System.Data.DbType.String,  _model.OrdersCode),
                                        new Parameter("OrderState", System.Data.DbType.Int32,  _model.OrderState.ToString()) ,
                                        new Parameter("PayState", System.Data.DbType.Int32,  _model.PayState.ToString()),
                                         new Parameter("PayType", System.Data.DbType.Int32,  _model.PayType.ToString()),
                                          new Parameter("LinkManName", System.Data.DbType.String,  _model.LinkManName),
                                          new Parameter("LinkManMobile", System.Data.DbType.String,  _model.LinkManMobile),
                                          new Parameter("TeamNum", System.Data.DbType.String,  _model.TeamNum),
                                          new Parameter("OrderSource", System.Data.DbType.String,  _model.OrderSource.ToString()),
                                          new Parameter("OperateState", System.Data.DbType.String,  _model.OperateState.ToString())
                                    };
            // Results come back as a full in-memory list, so the filters below and the paging run
            // on the web server.
            List<VtOrdersModel> orders = _SerOrderservice.QueryList(listParam, new int[] { 1, 2, 5 }, _model);
            string createDate1 = Request.Form["CreateDate1"];
            string createDate2 = Request.Form["CreateDate2"];
            // CreateDate3 and CreateDate4 carry leave dates, and CreateDate5 and CreateDate6 carry
            // final pay times, despite their names.
            string leaveDate1 = Request.Form["CreateDate3"];
            string leaveDate2 = Request.Form["CreateDate4"];
            string payTime1 = Request.Form["CreateDate5"];
            string payTime2 = Request.Form["CreateDate6"];
            // A range applies only when both bounds are filled in. Each order date goes through
            // ToShortDateString and back, which drops the time, so both bounds include the whole
            // day; an order created in the afternoon of the upper-bound day still matches.
            if (!string.IsNullOrEmpty(createDate1) && !string.IsNullOrEmpty(createDate2))
                orders = orders.FindAll(item => (Convertor.ToDateTime(item.CreateDate.ToShortDateString()) >= Convertor.ToDateTime(createDate1) && Convertor.ToDateTime(item.CreateDate.ToShortDateString()) <= Convertor.ToDateTime(createDate2)));
            if (!string.IsNullOrEmpty(leaveDate1) && !string.IsNullOrEmpty(leaveDate2))
                orders = orders.FindAll(item => (Convertor.ToDateTime(item.LeaveDate.ToShortDateString()) >= Convertor.ToDateTime(leaveDate1) && Convertor.ToDateTime(item.LeaveDate.ToShortDateString()) <= Convertor.ToDateTime(leaveDate2)));
            if (!string.IsNullOrEmpty(payTime1) && !string.IsNullOrEmpty(payTime2))
                orders = orders.FindAll(item => (Convertor.ToDateTime(item.FinalPayTime.ToShortDateString()) >= Convertor.ToDateTime(payTime1) && Convertor.ToDateTime(item.FinalPayTime.ToShortDateString()) <= Convertor.ToDateTime(payTime2)));
            // string.Contains is ordinal, so the product-name match is case-sensitive.
            if (!string.IsNullOrEmpty(_model.ProduceName))
                orders = orders.FindAll(item => (item.ProduceName.Contains(_model.ProduceName)));
            // Paging runs after all filters, at 10 rows per page, so page counts reflect the
            // filtered set.
            OrderModel.QueryOrderList = orders.ToPagedList(PagedIndex, 10);
            return this.PartialView("/Views/Order/CommonHtmlControl/QueryOrder/Query.ascx", OrderModel);

        }

        /// <summary>
        /// 订单管理
        /// </summary>
        /// <returns></returns>
        public override ActionResult ManageOrder()
        {
            // Order management and editing share one page.
            return ModifyOrder();

        }
    

        /// <summary>
        /// 处理完成并确认收款操作
        /// </summary>
        public ActionResult SingOK()
        {
            // 303 is the default new state, replaced below only in one case.
            int state = 303;
            VtOrdersModel order = GetOrderModel;
            //判断是否是打包类产品
            if (new[] {2, 3, 4}.Contains(order.ProductType))//打包类（2，3，4）
            {
                //判断操作状态是否到达了已完款，如果已完款，且订金类型为全款支付，则订单操作状态就设置为已完款
                if (order.OperateState == 304 && (order.IsSum == 2 && order.TotalPaid.Value.Equals(order.TotalAccounts)))
                {
                    // Both packaged-product branches give 100 whenever OperateState is 304, just
                    // as the non-packaged branch does, so for every product type the result is 100
                    // for 304 and 303 otherwise.
                    state = 100;
                }
                else if (order.OperateState == 304)
                {
                    state = 100;
                }
            }
            else//非打包产品
            {
                //如果操作状态为已经退订金的话，修改为已经完款状态
                if (order.OperateState == 304)
                {
                    state = 100;
                }
            }
            //添加订单日志
            InsertOrdersRecord(code, (int)OrderRecordType.操作人, BELTETRA.Core.Dictionary.GetNode("OperateState", state.ToString()).Value);
            //判断是否存在更改日志，如果存在，则修改，不存在就添加
            _SerOrdersGet.ClearOrderAllGet(code);
            // Existing get records are cleared first, so the newly inserted history-flagged record
            // carries the chosen state.
            InsertOrderGet(code, state, (int)OrderGetState.历史);
            //设置订单操作状态
            _SerMainOrder.UpdateOrderOperateState(code, state);
            // The index view is rendered in this same response, not through a redirect.
            return SignOrderIndex();
        }
        /// <summary>
        /// 获取控件显示
        /// </summary>
        private B2COrderQModels ShowButton()
        {
            // GetModel supplies the order, its delivery model and its product model, which the
            // buttons below read.
            B2COrderQModels model = GetModel();
            VtOrdersModel orderModel = model.OrderModel; 
            string urlCode = EncodeUrlArgument(code);
            
            string btnSign = "<input type='button' class='btn_2' value='配送单管理' onclick=\"window.open('/B2CSubPage/DistributionList?code=" + urlCode + "');\" />";
            string btnSignM = "<input type=\"button\" class=\"btn_3\" value=\"确认收款\" onclick=\"JqueryDialog.Open(this,'确认收款', '/B2CSubPage/SignReceivables?code=" + urlCode + "', 600, 540);\"/>";
            string btnStroke = "<input type=\"button\" class=\"btn_3\" value=\"处理完成\" style=\"color:green\" onclick=\"if(confirm('确认要操作[处理完成]吗？'))location.href='/B2CSignOrder/SingOK?code=" + urlCode + "';\" />";
            string btnGroupOutG = "<input type=\"button\" class=\"btn_3\" value=\"打印出团通知书\" onclick=\"location.href='/B2CSubPage/PrintOutGroup?code=" + urlCode + "';\"/>";
            string btnPrintRefundBill = "<input type=\"button\" class=\"btn_3\" value=\"打印退款单\" onclick=\"window.open('/B2CSubPage/RefundBill?code=" + urlCode + "');\"/>";
            // Team number and product information code are encoded separately and added as extra
            // query arguments.
            string btnD2C = "<input type=\"button\" class=\"btn_3\" value=\"下载行程单\" onclick=\"window.open('/B2CSubPage/DownSingleTrip?code=" + urlCode + "&teamCode=" + EncodeUrlArgument(model.OrderModel.TeamNum) + "&productCode=" + EncodeUrlArgument(Convert.ToString(model.ProductModel.InformationCode)) + "');\" />";           
            string btnReBack = "<input type=\"button\" class=\"btn_3\" value=\"取消完成\" onclick=\"if(confirm('确认要执行取消完成吗？'))location.href='/B2CSubPage/PrintRefundBill?code=" + urlCode + "';\" />";
            // For OrderState 3 the buttons are assigned, not appended, and only the refund-bill
            // and cancel-completion buttons are shown.
            if (orderModel.OrderState == 3)
            {
                ViewData["ShowBtn"] = btnPrintRefundBill + btnReBack;
            }
            else
            {
                // The delivery-list button appears only when the delivery model carries an order
                // code.
                if (!string.IsNullOrEmpty(model.DeliveryModel.OrdersCode))
                {
                    ViewData["ShowBtn"] += btnSign;
                }
                // For orders not in PayState 2, the receive-payment button shows in four cases,
                // checked in turn: nothing paid yet; a full-payment order (IsSum 1) paid below
                // TotalAccounts; a deposit order (IsSum 2) not fully paid, where any get record in
                // states 0 or 1 has OperatState 304; or a deposit order paid below FrontMoney. For
                // example, with IsSum 2, FrontMoney 300 and TotalPaid 200, the last case adds it.
                if (orderModel.PayState != 2)
                {
                    //尚未收款
                    if (orderModel.TotalPaid.Value.Equals(0m))
                    {
                        ViewData["ShowBtn"] += btnSignM;
                    }
                    else
                    {
                        //是否全款订单且未收款状态
                        if (orderModel.IsSum == 1 && (orderModel.TotalPaid ?? 0) < orderModel.TotalAccounts)
                        {
                            ViewData["ShowBtn"] += btnSignM;
                        }
                        else
                        {
                            //订金订单未付清，判断订单下车位是否已完款
                            if (orderModel.IsSum == 2 && !orderModel.TotalAccounts.Equals(orderModel.TotalPaid.Value) && _SerOrdersGet.GetList(orderModel.OrdersCode, new int[] { 0, 1 }).Where(a => a.OperatState == 304).Count() > 0)
                            {
                                ViewData["ShowBtn"] += btnSignM;
                            }
                            else
                            {
                                if (orderModel.IsSum == 2 && (orderModel.TotalPaid ?? 0) < orderModel.FrontMoney)
                                {
                                    ViewData["ShowBtn"] += btnSignM;
                                }
                            }
                        }
                    }
                }
                var list = _SerProceedsRefundService.GetListByOrderCode(code, 1);
                // Enumerable.Sum over nullable decimals skips nulls and returns 0 for an empty
                // list, so .Value yields 0 when no proceeds exist.
                decimal ReceiveRefundSum = list.Sum(a => a.ReceiveRefundSum).Value;
                // Only PayState 2 or 4 can show the completion button. A full-payment order needs
                // receipts of at least TotalAccounts. For a deposit order, a total of 1000 with
                // FrontMoney 300 and 300 received qualifies while OperateState is not 304; at 304
                // the receipts must equal 1000. The last test compares TotalPaid with
                // TotalAccounts.
                if (new[] { 2, 4 }.Contains(orderModel.PayState))
                {
                    //判断是是否全款，且已收款完成 
                    if (orderModel.IsSum == 1 && ReceiveRefundSum >= orderModel.TotalAccounts)
                    {
                        ViewData["ShowBtn"] += btnStroke;
                    }//如果为d订金订单，则处理操作分两种情况
                    else if (orderModel.IsSum == 2)
                    {
                        //如果订金订单，模式为首次金额状态是已领位，这判断是否只是付了首次金额，如果已付首次金额显示处理完成按钮
                        if (ReceiveRefundSum.Equals(orderModel.FrontMoney) && orderModel.OperateState != 304)
                        {
                            ViewData["ShowBtn"] += btnStroke;
                        }//如果为订金订单，模式为首进方式2（二次付款）且全部核减完成
                        else if (ReceiveRefundSum.Equals(orderModel.TotalAccounts) && orderModel.OperateState == 304)
                        {
                            ViewData["ShowBtn"] += btnStroke;
                        }//如果已付，则显示处理按钮
                        else if (orderModel.TotalAccounts.Equals(orderModel.TotalPaid.Value))
                        { 
                            ViewData["ShowBtn"] += btnStroke;
                        }
                    }
                }
                // The print-notice button needs both an out-group record and a non-empty file path
                // on it.
                if (_SerTeamOutGroup.IsExist(code))
                {
                    if (!string.IsNullOrEmpty(_SerTeamOutGroup.GetPath(code).FilePath))
                    {
                        ViewData["ShowBtn"] += btnGroupOutG;
                    }
                }
                // The trip-download button is always appended for orders not in OrderState 3.
                ViewData["ShowBtn"] += btnD2C;
                // For OrderSource 1 with PayState 2, everything built so far is replaced by
                // delivery list plus trip download, then the notice button if a file path exists,
                // then completion. The delivery button is included here whatever the delivery
                // model holds.
                if (orderModel.OrderSource == 1 && orderModel.PayState == 2)
                {
                    ViewData["ShowBtn"] =  btnSign + btnD2C;

                    if (!string.IsNullOrEmpty(_SerTeamOutGroup.GetPath(code).FilePath))
                    {
                        ViewData["ShowBtn"] += btnGroupOutG;
                    }

                    ViewData["ShowBtn"] += btnStroke;
                }

            }
            return model;
        }

        /// <summary>
        /// Same two-step encoding as the resource controller: URL-encode for the query string, then
        /// escape for the single-quoted JavaScript in the onclick attribute.
        /// </summary>
        private static string EncodeUrlArgument(string value)
        {
            return HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(value));
        }
    }
}
