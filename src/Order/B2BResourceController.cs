/*
 * Builds the B2B resource-side order pages: an index of several order lists, paged partial views
 * for each list, a query result view, and the order edit page with its state-dependent action
 * buttons. Each action fills one or more lists on the shared OrderModel from _service and renders
 * an .aspx or .ascx under _currentPageUrl. ShowButton reads the order's OperateState and appends
 * HTML buttons to ViewData["ShowButton"]. The buttons link to ExamineOrder or ClearBit, or to the
 * B2CResource controller. ExamineOrder and ClearBit change the order's state, its get records and
 * its log, then redirect back to ResourceIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Biz.Vacation;
using BELTETRA.Biz.Vacation.FinancialManager;
using BELTETRA.Biz.Vacation.OrderManager.MangerService;
using BELTETRA.NewModels.QModel.Vacation.OrderQModel;
namespace Vacation.Controllers.Order
{
    /// <summary>
    /// Inherits the order services, OrderModel, the current order code and the logging helpers from
    /// B2BController; only the resource-specific lists and buttons are defined here.
    /// </summary>
    public class B2BResourceController : B2BController
    {
        /// <summary>
        /// Readonly, so it can only be assigned in the constructor; ShowButton uses it to build the
        /// edit-page model.
        /// </summary>
        protected readonly B2BOrderManageService _Orderservice;
        /// <summary>
        /// Used as the first path segment in OrderModel.Action and in the redirect in OpenOrder.
        /// </summary>
        protected string ControllerName = "B2BResource";
        /// <summary>
        /// Tags the shared query model with this controller's name.
        /// </summary>
        public B2BResourceController()
        {
            // Field initializers run before the constructor body, so ControllerName already holds
            // "B2BResource" when it is copied into the query model.
            OrderModel.Action = ControllerName;
            DictionaryBindData();
            _Orderservice = new B2BOrderManageService();
        }
       
        /// <summary>
        /// CollarOrder runs first, then the browser is sent to this controller's ManageOrder with
        /// the same code; the ModifyOrder view is still built and returned afterwards.
        /// </summary>
        public override ActionResult OpenOrder()
        {
            CollarOrder();
            Response.Redirect("/" + ControllerName + "/ManageOrder?code=" + code);
            return ModifyOrder();
        }


        [HttpGet]
        public override ActionResult ModifyOrder()
        {
            // The model from ShowButton is the view model, and the buttons it builds reach the
            // page through ViewData.
            return View(_currentPageUrl + "ModifyResourceOrder.aspx", ShowButton());
        }
        //订单首页（查看)
        public ActionResult ResourceIndex()
        {
            // Each list shows page 1 at 10 rows; the two per-employee lists below take the current
            // employee id and page 1, with no page size passed.
            OrderModel.OrderList = _service.GetToBeConfirmOrders(1, 10);
            OrderModel.InGroupOrderList = _service.GetMerchandiserAffirmOrders(1, 10);
            OrderModel.OutGroupOrderList = _service.GetToBeOutTeamOrders(1, 10);
            OrderModel.DisposalOrderList = _service.GetOrdersByEmployeeId(GlobalContext.Current.UserInfo.EmployeeId, 1);
            OrderModel.CompleteOrderList = _service.GetProcessedOrders(GlobalContext.Current.UserInfo.EmployeeId, 1);
            OrderModel.SettlementOrderList = _service.GetToSettlementOrders(1, 10);
            // An empty paged list, so the query area renders with no rows until a search is
            // posted.
            OrderModel.QueryOrderList = new PagedList<VtOrdersModel>();
            return View(_currentPageUrl + "ResourceIndex.aspx", OrderModel);
        }
        public override ActionResult OrderIndex()
        {
            // Callers of the base OrderIndex action get the resource index instead.
            return ResourceIndex();
        }
        /// <summary>
        /// 加载订单查询结果
        /// </summary>
        public override ActionResult SearchB2BOrder(B2BOrdersQModels model, int PageIndex)
        {
           
            // The six date bounds are read straight from the posted form fields CreateDate1 to
            // CreateDate6 and overwrite whatever was bound into model.OrderModel.
            model.OrderModel.CreateDate1 = Request.Form["CreateDate1"];
            model.OrderModel.CreateDate2 = Request.Form["CreateDate2"];
            model.OrderModel.CreateDate3 = Request.Form["CreateDate3"];
            model.OrderModel.CreateDate4 = Request.Form["CreateDate4"];
            model.OrderModel.CreateDate5 = Request.Form["CreateDate5"];
            model.OrderModel.CreateDate6 = Request.Form["CreateDate6"];
            // Only QueryOrderList is refreshed, and the rest of OrderModel stays as the
            // constructor left it.
            OrderModel.QueryOrderList = _service.QueryResourceOrders(model.OrderModel, PageIndex);
            return View(_currentPageUrl + "QueryOrder/Query.ascx", OrderModel);
        }
        /// <summary>
        /// 待确认
        /// </summary>
        public override ActionResult ProcessingEvent(int PageIndex)
        {
            // Like the other paging actions below, this refreshes a single list at 10 rows per
            // page and renders only its partial.
            OrderModel.OrderList = _service.GetToBeConfirmOrders(PageIndex, 10);
            return View(_currentPageUrl + "QueryOrder/ProcessingOrdersList.ascx", OrderModel);
        }
        /// <summary>
        /// 出团确认书
        /// </summary>
        public ActionResult InGroupEvent(int PageIndex)
        {
            OrderModel.InGroupOrderList = _service.GetMerchandiserAffirmOrders(PageIndex, 10);
            return View(_currentPageUrl + "QueryOrder/InGroupOrdersList.ascx", OrderModel);
        }
        /// <summary>
        /// 出团通知
        /// </summary>
        public ActionResult OutGroupEvent(int PageIndex)
        {
            OrderModel.OutGroupOrderList = _service.GetToBeOutTeamOrders(PageIndex, 10);
            return View(_currentPageUrl + "QueryOrder/OutGroupOrdersList.ascx", OrderModel);
        }
        /// <summary>
        /// 待处理
        /// </summary>
        public ActionResult SettlementEvent(int PageIndex)
        {
            OrderModel.SettlementOrderList = _service.GetToSettlementOrders(PageIndex, 10);
            return View(_currentPageUrl + "QueryOrder/SettlementOrdersList.ascx", OrderModel);
        }
        /// <summary>
        /// 处理中订单查询
        /// </summary>
        public override ActionResult DisplsealEvent(int PageIndex)
        {
            // The per-employee lists are filtered by the logged-in user's EmployeeId, so two users
            // paging the same action see different orders.
            OrderModel.DisposalOrderList = _service.GetOrdersByEmployeeId(GlobalContext.Current.UserInfo.EmployeeId, PageIndex);
            return View(_currentPageUrl + "QueryOrder/DisposalOrder.ascx", OrderModel);
        }
        /// <summary>
        /// 已处理订单查询
        /// </summary>
        public override ActionResult CompleteEvent(int PageIndex)
        {
            OrderModel.CompleteOrderList = _service.GetProcessedOrders(GlobalContext.Current.UserInfo.EmployeeId, PageIndex);
            return View(_currentPageUrl + "QueryOrder/CompleteOrder.ascx", OrderModel);
        }
       
    
        /// <summary>
        /// 取消清位
        /// </summary>
        public override void ClearBit()
        {
            //设置操作状态继续占位
            _SerOrderservice.UpdateOperateState(code, 511);
            //退出所有领位操作
            _SerOrdersGet.ClearOrderAllGet(code);            
            // The operate state change and the clearing of get records above are saved before the
            // browser leaves for the index.
            Response.Redirect("/B2BResource/ResourceIndex");
        }
        /// <summary>
        /// 退款完成
        /// </summary>
        public  ActionResult ExamineOrder(int state)
        {
            // PayoutState becomes 1 only for state 509, which the accept button sends; any other
            // value, such as 510 from the reject button, gives 2.
            VtRequestRefundModel request = _SerRequestRefund.GetModel(code);
            ////如果是确认退款完成，审核状态修改为成功，否则为失败
            request.PayoutState = state == 509 ? 1 : 2;
            // On approval the order's total accounts are set to zero before the payout state is
            // saved; a rejected refund leaves them as they are.
            if (state == 509)
                _orderService.SetTotalAccounts(code, 0);
            _SerRequestRefund.UpdatePayoutState(request);
            //更新ResourceCheck
            VTResourceCheckService serConfirm = new VTResourceCheckService();
            // A new VTResourceCheckService is created on each call to update the check rows for
            // this order code.
            serConfirm.UpdateByOrderCode(code);
            //审核通过时，处理旅游卡金额
            if (state==509)
            {
                // The travel-card amount is handled only on approval, after the payout state has
                // been saved.
                _SerMainOrder.OutTravelCardMoeny(code);
            }
            //判断是否存在更改日志，如果存在，则修改，不存在就添加
            _SerOrdersGet.ClearOrderAllGet(code);
            // The order's get records are cleared first, so the inserted record with the incoming
            // state and the history flag is the one left for this step.
            InsertOrderGet(code, state, (int)OrderGetState.历史);
            //设置订单操作状态
            _SerMainOrder.UpdateOrderOperateState(code, state);
            //添加订单日志
            InsertOrdersRecord(code, 2, BELTETRA.Core.Dictionary.GetNode("OperateState", state.ToString()).Value);
         
            // The browser is sent on to ResourceIndex, so a refresh does not send the request again.
            return Redirect("/B2BResource/ResourceIndex");
        }      
        /// <summary>
        ///  提交普通操作
        /// </summary>
        /// <returns></returns>
        private OrderManageQModel ShowButton()
        {         
            // The order-manage model is built from the current code and the physical path of the
            // dictionary XML.
            OrderManageQModel model = _Orderservice.InitData(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            // The inherited GetModel result is attached, and its order's OperateState alone
            // decides which buttons appear.
            model.B2CModel = GetModel();
            VtOrdersModel orderModel = model.B2CModel.OrderModel;
            int orderState = orderModel.OperateState;//存在操作状态
            // Encoded once and reused in every button link below.
            string urlCode = EncodeUrlArgument(code);
            // After a confirm, this goes to the B2CResource controller and passes url so the user
            // is sent back to the B2B resource index.
            string strCommandAffirmOK = "<input type=\"button\" class=\"btn_4\" value=\"资源确认存在\" style=\"color:#76A41C;\" onclick=\"if(confirm('确认要提交[资源存在]吗？'))location.href='/B2CResource/ResourceYesExist?code=" + urlCode + "&url=/B2BResource/ResourceIndex';\"/>";
            // Opens a 500×150 dialog for a remark and passes state=105 to the not-exist action.
            string strCommandUnAffirmOK = "<input type=\"button\" class=\"btn_4\" value=\"资源确认不存在\" style=\"color:Red;\" onclick=\"JqueryDialog.Open(this,'备注', '/B2CResource/ResourceNOExist?code=" + urlCode + "&state=105', 500, 150);\"/>";
            string strgroupN = "<input type=\"button\" class=\"btn_4\" value=\"制作成团通知书\" id=\"CreateTeamNotice\" />";
            string strgroupOut = "<input type=\"button\" id=\"teamOut\" value=\"制作出团通知书\" class=\"btn_4\" />";
            // The accept and reject buttons send 509 and 510 to ExamineOrder, which maps 509 to
            // PayoutState 1 and everything else to 2.
            string btnAcceptRefund = "<input type=\"button\" class=\"btn_2\" value=\"审核通过\" style=\"color:Green;\" onclick=\"if(confirm('确认要提交审核通过吗？'))location.href='/B2BResource/ExamineOrder?code=" + urlCode + "&state=509';\" />";
            string btnRejectRefund = "<input type=\"button\" id=\"btnCancel\" class=\"btn_2\" value=\"审核不通过\" style=\"color:Red;\" onclick=\"if(confirm('确认要提交审核不通过吗？'))location.href='/B2BResource/ExamineOrder?code=" + urlCode + "&state=510';\"/>";
            //B2B资源确认待审核订单待确认
            if (orderState == 501)
            {
                // ViewData starts null for this key; object + string concatenation turns null into
                // an empty string, so += just stores the HTML.
                ViewData["ShowButton"] += strCommandAffirmOK + strCommandUnAffirmOK;
            }
            //待确认
            if (orderState == 412 || orderState == 601)
            {
                // The state values tested in these blocks (501, 412/601, 409/604, 513, 507) never
                // overlap, so at most one group of buttons is added.
                ViewData["ShowButton"] += strgroupN;
            }
            //出团
            if (orderState == 409 || orderState == 604)
            {
                ViewData["ShowButton"] += strgroupOut;
            }
            //退款单申请待确认状态--取消清位  B2B操作
            if (orderState == 513)
            {
                // Links to this controller's ClearBit with the current code.
                string strCancel = "<input type=\"button\" class=\"btn_3\" style=\"color:Red;\" value=\"取消清位\"  onclick=\"if(confirm('确认要提交[取消清位]操作吗？'))location.href='/B2BResource/ClearBit?code=" + urlCode + "';\"/>";
                ViewData["ShowButton"] += strCancel;
            }
            //退款申请完成状态--  B2B操作
            if (new int[]{507}.Contains(orderState))
            {
                // Membership in a one-element array is the same test as OperateState == 507.
                ViewData["ShowButton"] += btnAcceptRefund + btnRejectRefund;
            }
            return model;
        }

        /// <summary>
        /// URL-encodes first so the value can sit in a query string, then escapes it for a quoted
        /// JavaScript literal; for example "A B&amp;C" becomes "A+B%26C".
        /// </summary>
        private static string EncodeUrlArgument(string value)
        {
            return HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(value));
        }
    }
}
