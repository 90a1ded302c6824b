/*
 * Serves the small pages that open in a dialog from an order's handling page; each acts on the
 * order whose code the inherited code member holds. GET actions render a view under
 * _currentPageUrl with the current order as model. The matching POST actions save through the
 * inherited services, call MoveTo to reset the order's claims, set its operate state and log the
 * step, and then call Back to steer the parent page. Print and download actions hand off to a
 * TeamOperationController built on the same request, and resource confirmation reuses
 * ResourceCheckController the same way.
 */
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation.GroupManager.MangerService;
using BELTETRA.Biz.Vacation.OrderManager.MangerService;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;

namespace Vacation.Controllers.Order
{
    /// <summary>
    /// 订单处理页弹出的子页面
    /// </summary>
    public class B2CSubPageController : B2CController
    {
        /// <summary>
        /// 子页面视图路径
        /// </summary>
        protected string _currentPageUrl = "/Views/Order/Subpage/";

        /// <summary>
        /// 取消订单（取消类型与原因）
        /// </summary>
        [HttpGet]
        public ActionResult CancelOrder()
        {
            // The view name is appended to _currentPageUrl, so this renders
            // /Views/Order/Subpage/CancelOrder.aspx.
            return View(_currentPageUrl + "CancelOrder.aspx", GetOrderModel);
        }

        /// <summary>
        /// 保存取消：记下取消申请，订单置为取消与操作状态 state，回到 url
        /// </summary>
        [HttpPost]
        public ActionResult CancelOrder(int state, string url, int cancelType, string reason)
        {
            // The posted state is an OperateState value passed to MoveTo. The order's own state is
            // always set to OrderState.Cancel, whatever state is posted.
            _SerCancel.Insert(code, cancelType, reason);
            _SerMainOrder.UpdateOrderState(code, (int)OrderState.Cancel);
            // The logged text is the OperateState dictionary name of state followed, in braces, by
            // the CancelType name, a full-width colon and the reason. For example, state 3, type 1
            // and reason "date changed" give the name of state 3 followed by {name of type 1：date
            // changed}.
            MoveTo(state, Dictionary.GetNode("OperateState", state.ToString()).Value + "{" + Dictionary.GetNode("CancelType", cancelType.ToString()).Value + "：" + reason + "}");
            return Back(url);
        }

        /// <summary>
        /// 发起退款请求（退款类型、金额、手续费、原因）
        /// </summary>
        [HttpGet]
        public ActionResult RequestRefundment()
        {
            return View(_currentPageUrl + "RequestRefundment.aspx", GetOrderModel);
        }

        /// <summary>
        /// 保存退款请求与取消订单的退款项，订单转到 OP 与资源审核退款的状态，回到 url
        /// </summary>
        [HttpPost]
        public ActionResult RequestRefundment(string url, VtRequestRefundModel refund)
        {
            // The order is read before any write, so its OrderSource can choose the next operate
            // state below.
            var order = GetOrderModel;
            var user = GlobalContext.Current.UserInfo;
            // Any OrdersCode in the posted refund is overwritten with this page's order code.
            refund.OrdersCode = code;
            _SerRequestRefund.Insert(refund);
            // Adds a matching money entry: a new number from DBTools.GetSeqNo, OpType 2,
            // expenditure type CancelOrder, RefundMoney as the sum, the signed-in employee as
            // charger, and the date from DBTools.GetSysDate.
            _SerProceedsRefundService.Insert(new VtProceedsRefundModel { OrdersCode = code, ProceedsRefundCode = DBTools.GetSeqNo("11"), OpType = 2, ExpenditureType = (int)ModifyOrderExpenditureType.CancelOrder,
                ReceiveRefundSum = refund.RefundMoney, ChargerId = user.EmployeeId, ChargerName = user.Name, ProceedsRefundDate = DBTools.GetSysDate() });
            // OrderSource.大客户 gives OperateState.大客户订单已确认, 同业 or 门店 give 同业订单取消, and every other
            // source gives 订单已确认. For example, a 门店 order moves to 同业订单取消.
            int state = order.OrderSource == (int)OrderSource.大客户 ? (int)OperateState.大客户订单已确认
                : order.OrderSource == (int)OrderSource.同业 || order.OrderSource == (int)OrderSource.门店 ? (int)OperateState.同业订单取消 : (int)OperateState.订单已确认;
            // The logged text shows the RefundType dictionary name, then RefundMoney and
            // ProcedureFee with two decimals each; a null fee prints as 0.00.
            MoveTo(state, "发起退款请求{" + Dictionary.GetNode("RefundType", refund.RefundType.ToString()).Value + " " + refund.RefundMoney.ToString("0.00") + "，手续费 " + (refund.ProcedureFee ?? 0).ToString("0.00") + "}");
            return Back(url);
        }

        /// <summary>
        /// 确认收款：订单管理页的收款框（VerifyReceip，保存于 SaveSum）
        /// </summary>
        public ActionResult SignReceivables()
        {
            // Hands the request to the OrderManage page instead of rendering one here. Url.Encode
            // stops characters in the code from breaking the query string.
            return Redirect("/OrderManage/VerifyReceip?orderCode=" + Url.Encode(code));
        }

        /// <summary>
        /// 下载出团通知书
        /// </summary>
        public ActionResult PrintOutGroup()
        {
            // Each print action builds a fresh TeamOperationController through the TeamOperation
            // property and returns its result unchanged.
            return TeamOperation.PrintOutGroup(code);
        }

        /// <summary>
        /// 下载出团余款账单
        /// </summary>
        public ActionResult BalanceBilling()
        {
            return TeamOperation.BalanceBilling(code);
        }

        /// <summary>
        /// 下载成团通知书和账单
        /// </summary>
        public ActionResult PrintZTGroup()
        {
            return TeamOperation.PrintZTGroup(code);
        }

        /// <summary>
        /// 下载行程单：订单的单程劵
        /// </summary>
        public ActionResult DownSingleTrip(string teamCode, string productCode)
        {
            var service = new TeamOPManagerService();
            // The dictionary file path is resolved on the server from the application root and
            // passed to the service along with the order code.
            var o = service.GetOrderModel(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            // A missing TotalPaid counts as 0. The balance passed on is TotalAccounts minus paid,
            // so a 5000 total with 2000 paid gives 3000, and with nothing paid the balance is the
            // whole total.
            var paid = o.TotalPaid ?? 0;
            // All values go in as positional strings. The order time uses yyyy-MM-dd HH:mm:ss and
            // the departure date uses yyyy-MM-dd. The team name comes from a separate lookup by
            // teamCode.
            return TeamOperation.PrintSingleTrip(o.OrdersCode, o.LinkManName, teamCode, o.PeopleCount, o.TotalAccounts.ToString(), o.FrontMoney.ToString(), o.ProduceName, (o.TotalAccounts - paid).ToString(),
                Rmb.ToCmycurD(o.TotalAccounts), o.CreateDate.ToString("yyyy-MM-dd HH:mm:ss"), o.LeaveDate.ToString("yyyy-MM-dd"), paid.ToString(), o.DistributorName, productCode, service.GetTeamModelInfo(teamCode).TramName);
        }

        /// <summary>
        /// 资源确认存在
        /// </summary>
        [HttpGet]
        public ActionResult OKResourceDialog()
        {
            return View(_currentPageUrl + "OKResourceDialog.aspx", GetOrderModel);
        }

        /// <summary>
        /// 资源确认存在：同 /ResourceCheck/ResourceOk，然后回到 Url
        /// </summary>
        [HttpPost]
        public ActionResult OKResourceDialog(string url)
        {
            // Runs ResourceOk on a ResourceCheckController that shares this request's context. Its
            // returned result is discarded, and Back decides the response.
            new ResourceCheckController { ControllerContext = ControllerContext }.ResourceOk(code);
            return Back(url);
        }

        /// <summary>
        /// 打印退款单
        /// </summary>
        public ActionResult RefundBill()
        {
            // Unlike the other views here, this one uses GetModel() as its model, not
            // GetOrderModel.
            return View(_currentPageUrl + "RefundBill.aspx", GetModel());
        }

        /// <summary>
        /// 取消完成：订单取消处理完毕，回到订单来源的签单台
        /// </summary>
        public ActionResult PrintRefundBill()
        {
            // The source is read before MoveTo changes the order, and it picks the sign desk: 同业
            // goes to /B2BSignOrder, 门店 to /ShopSign, and any other source to /B2CSignOrder.
            var source = GetOrderModel.OrderSource;
            MoveTo((int)OperateState.签单完毕, "取消完成");
            return Redirect(source == (int)OrderSource.同业 ? "/B2BSignOrder/SignOrderIndex" : source == (int)OrderSource.门店 ? "/ShopSign/SignOrderIndex" : "/B2CSignOrder/SignOrderIndex");
        }

        /// <summary>
        /// 配送单管理：订单的配送单
        /// </summary>
        [HttpGet]
        public ActionResult DistributionList()
        {
            return View(_currentPageUrl + "DistributionList.aspx", _SerDelivery.GetListByOrderCode(code));
        }

        /// <summary>
        /// 新增配送单
        /// </summary>
        [HttpPost]
        public ActionResult DistributionList(VtDeliveryModel delivery)
        {
            // As with refunds, the order code always comes from this page and overwrites any
            // posted value.
            delivery.OrdersCode = code;
            new B2BOrderManageService().AddDeliveryInfo(delivery);
            // Returns the GET action's result, so the list renders again, now including the new
            // delivery, without a redirect.
            return DistributionList();
        }

        /// <summary>
        /// 清除领用，记下订单转入的操作状态与处理记录
        /// </summary>
        private void MoveTo(int state, string content)
        {
            // All claims are cleared first so that the history claim inserted next is the only one
            // left; swapping these two steps would delete it.
            _SerOrdersGet.ClearOrderAllGet(code);
            InsertOrderGet(code, state, (int)OrderGetState.历史);
            // The order's operate state is updated, then a 操作人 record with content is added, so
            // each move appears in the order's history.
            _SerMainOrder.UpdateOrderOperateState(code, state);
            InsertOrdersRecord(code, (int)OrderRecordType.操作人, content);
        }

        /// <summary>
        /// 弹出框保存后：父页面转到 url，没有时关闭弹出框并刷新
        /// </summary>
        private ContentResult Back(string url)
        {
            // The parent page follows only a local URL, and JavaScriptStringEncode escapes quotes
            // so the URL stays inside the quoted string. A null, empty or external url falls back
            // to the dialog's SubmitCompleted call.
            return Content("<script type=\"text/javascript\">" + (Url.IsLocalUrl(url) ? "window.parent.location.href = '" + HttpUtility.JavaScriptStringEncode(url) + "';" : "window.parent.JqueryDialog.SubmitCompleted('', true, true);") + "</script>");
        }

        private TeamOperationController TeamOperation
        {
            // Creates a new controller on every access, given this ControllerContext and Url so
            // its actions see the same request and can build links.
            get { return new TeamOperationController { ControllerContext = ControllerContext, Url = Url }; }
        }
    }
}
