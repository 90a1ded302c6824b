/*
 * Specializes the shared B2C order controller for big-customer orders. The constructor points the
 * inherited view prefix and action name at this controller, and every list and search action pages
 * ten orders at a time. The disposal and completed lists are limited to the current employee's
 * orders. SearchOrder runs a parameterized query, then narrows the results in memory by optional
 * date ranges and product name before paging. ShowButton builds the detail page's action buttons
 * into ViewData["ShowBtn"], and the finish button leads to OkOrder, which rewrites the order's
 * states and history.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;

using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Pager;
using BELTETRA.Core.Web;
using BELTETRA.BIZ.Proxy;
using BELTETRA.Biz.Vacation.OrderManager;

using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation.OrderQModel;

namespace Vacation.Controllers.Order
{
    public partial class BigcustomerController : B2CController
    {
        /// <summary>
        /// Used to build the URLs inside the button HTML and as the Action on the models, so views
        /// link back to this controller.
        /// </summary>
        protected string ControllerName = "Bigcustomer";
        /// <summary>
        /// View folder prefix; OrderIndex appends "OrderIndex.aspx" to it.
        /// </summary>
        protected string _currentPageUrl = "/Views/Order/Bigcustomer/";
        public BigcustomerController()
        {
            // Setting the base fields here makes inherited actions resolve their views under this
            // folder.
            ActionFix = _currentPageUrl;
            Action = ControllerName;
            OrderMOdel.Action = ControllerName;
        }

        #region 订单管理入口
        public override ActionResult ShowOrder()
        {
            // ActionFix is switched to the B2C folder before delegating, so the detail page reuses
            // the B2C views; the change stays on this controller instance.
            this.ActionFix = "/Views/Order/B2C/";
            return base.ShowOrder();
        }
        #endregion

        #region 操作订单
        /// <summary>
        /// 确认订单
        /// </summary>
        /// <returns></returns>
        public override ActionResult OkOrder()
        {
            // The steps run in a fixed order: set operate state 1003, set order state 5, log a
            // record, clear the get entries, then insert a history get with 1003. The insert
            // follows the clear so the clear does not remove it.
            _SerMainOrder.UpdateOrderOperateState(this.code, 1003);//将订单状态置为大客户外呼确认订单
            _SerMainOrder.UpdateOrderState(this.code, 5);
            InsertOrdersRecord(this.code, (int)OrderRecordType.操作人, "将订单置为{大客户外呼确认订单}");
            _SerOrdersGet.ClearOrderAllGet(this.code);
            InsertOrderGet(this.code, 1003, (int)OrderGetState.历史);
            // Returns to the list page rather than re-rendering the posted action.
            return RedirectToAction("OrderIndex");
        }
        #endregion

        #region 初始化大客户订单查询页列表
        /// <summary>
        /// 初始化大客户订单查询页列表
        /// </summary>
        /// <returns></returns>
        public override ActionResult OrderIndex()
        {
            // Loads page 1 of each list. The processing list is not filtered by employee, while
            // the disposal and completed lists use the logged-in EmployeeId.
            OrderMOdel.OrderList = _SerOrderservice.GetBigcustomerProcessingOrdersList(1, 10);
            OrderMOdel.DisposalOrderList = _SerOrderservice.GetBigcustomerDisposalOrdersList(1, 10, GlobalContext.Current.UserInfo.EmployeeId);
            OrderMOdel.CompleteOrderList = _SerOrderservice.GetBigcustomerCompleteOrdersList(1, 10, GlobalContext.Current.UserInfo.EmployeeId);
            // Starts with an empty search result; SearchOrder fills it later through a partial
            // view.
            OrderMOdel.QueryOrderList = new PagedList<VtOrdersModel>();
            return View(_currentPageUrl + "OrderIndex.aspx", OrderMOdel);
        }
        #endregion
        #region 翻页
        /// <summary>
        /// 处理中订单翻页
        /// </summary>
        /// <param name="PagedIndex">页号</param>
        /// <returns></returns>
        public override ActionResult ProcessingOrderSetPage(int PagedIndex)
        {
            // Uses page size 10, matching OrderIndex, and renders only the shared list control for
            // in-place paging.
            OrderMOdel.OrderList = _SerOrderservice.GetBigcustomerProcessingOrdersList(PagedIndex, 10);
            return View("/Views/Order/CommonHtmlControl/QueryOrder/ProcessingOrdersList.ascx", OrderMOdel);
        }

        /// <summary>
        /// 大客户处理翻页
        /// </summary>
        /// <param name="PagedIndex">页号</param>
        /// <returns></returns>
        public override ActionResult DisposalOrderSetPage(int PagedIndex)
        {
            OrderMOdel.DisposalOrderList = _SerOrderservice.GetBigcustomerDisposalOrdersList(PagedIndex, 10, GlobalContext.Current.UserInfo.EmployeeId);
            return View("/Views/Order/CommonHtmlControl/QueryOrder/DisposalOrder.ascx", OrderMOdel);
        }

        /// <summary>
        /// 已完成订单翻页
        /// </summary>
        /// <param name="PagedIndex">页号</param>
        /// <returns></returns>
        public override ActionResult CompleteSetPage(int PagedIndex)
        {
            OrderMOdel.CompleteOrderList = _SerOrderservice.GetBigcustomerCompleteOrdersList(PagedIndex, 10, GlobalContext.Current.UserInfo.EmployeeId);
            return View("/Views/Order/CommonHtmlControl/QueryOrder/CompleteOrder.ascx", OrderMOdel);
        }
        #endregion
        #region 搜索订单
        /// <summary>
        /// 搜索订单
        /// </summary>
        /// <param name="_model"></param>
        /// <param name="PagedIndex"></param>
        /// <returns></returns>
        [HttpPost]
        public override ActionResult SearchOrder(VtOrdersModel _model, int PagedIndex)
        {
            B2CQueryOrder model = new B2CQueryOrder();
            model.Action = ControllerName;
            // Each filter value is passed as text, with numeric fields converted through ToString.
            Parameter[] parameters ={
               new Parameter("OrdersCode",DbType.String,_model.OrdersCode),
               new Parameter("OrderState",DbType.Int32,_model.OrderState.ToString()),
               new Parameter("PayState",DbType.Int32,_model.PayState.ToString()),
               new Parameter("PayType",DbType.Int32,_model.PayType.ToString()),
               new Parameter("LinkManName",DbType.String,_model.LinkManName),
               new Parameter("LinkManMobile",DbType.String,_model.LinkManMobile),
               new Parameter("TeamNum",DbType.String,_model.TeamNum),
               new Parameter("OrderSource",DbType.String,_model.OrderSource.ToString()),
               new Parameter("OperateState",DbType.String,_model.OperateState.ToString())
          };
            // The result must support FindAll, because the date and name filters below narrow it
            // in memory.
            var qlist = _SerOrderservice.QueryList(parameters, new int[] { 5 }, _model);

            // The form fields come in pairs: 1/2 bound CreateDate, 3/4 bound LeaveDate, and 5/6
            // bound FinalPayTime.
            string CreateDate1 = Request.Form["CreateDate1"];
            string CreateDate2 = Request.Form["CreateDate2"];
            string CreateDate3 = Request.Form["CreateDate3"];
            string CreateDate4 = Request.Form["CreateDate4"];
            string CreateDate5 = Request.Form["CreateDate5"];
            string CreateDate6 = Request.Form["CreateDate6"];
            // A range filter applies only when both of its ends are non-empty. Each item date is
            // cut to its date part via ToShortDateString and parsed back, so the bounds are
            // inclusive whole days: an order created late on the end day still matches.
            if (!String.IsNullOrEmpty(CreateDate1) && !String.IsNullOrEmpty(CreateDate2))
                qlist = qlist.FindAll(item => Convertor.ToDateTime(item.CreateDate.ToShortDateString()) >= Convertor.ToDateTime(CreateDate1) &&
                                             Convertor.ToDateTime(item.CreateDate.ToShortDateString()) <= Convertor.ToDateTime(CreateDate2));

            if (!String.IsNullOrEmpty(CreateDate3) && !String.IsNullOrEmpty(CreateDate4))
                qlist = qlist.FindAll(item => Convertor.ToDateTime(item.LeaveDate.ToShortDateString()) >= Convertor.ToDateTime(CreateDate3) &&
                                             Convertor.ToDateTime(item.LeaveDate.ToShortDateString()) <= Convertor.ToDateTime(CreateDate4));

            if (!String.IsNullOrEmpty(CreateDate5) && !String.IsNullOrEmpty(CreateDate6))
                qlist = qlist.FindAll(item => Convertor.ToDateTime(item.FinalPayTime.ToShortDateString()) >= Convertor.ToDateTime(CreateDate5) &&
                                             Convertor.ToDateTime(item.FinalPayTime.ToShortDateString()) <= Convertor.ToDateTime(CreateDate6));


            // Uses a plain substring match, which is case-sensitive.
            if (!String.IsNullOrEmpty(_model.ProduceName))
                qlist = qlist.FindAll(item => item.ProduceName.Contains(_model.ProduceName));
           
            // Paging happens after all filtering, so page counts reflect the filtered set.
            model.QueryOrderList = qlist.ToPagedList(PagedIndex, 10);
            return PartialView("/Views/Order/CommonHtmlControl/QueryOrder/Query.ascx", model);
        }
        #endregion

        #region 重写方法
        #region 订单详情页按钮显示
        protected override B2COrderQModels ShowButton()
        {
            B2COrderQModels model = GetModel();
            var Order = model.OrderModel;

            // Encoding order follows the nesting: the code is URL-encoded for the query string,
            // then JS-string-encoded for the onclick script, then attribute-encoded for the HTML.
            string codeArg = ToButtonArg(HttpUtility.UrlEncode(code));
            string canUrl = "/" + ControllerName + "/OrderIndex";
            // After cancelling, the dialog returns to ManageOrder if anything was paid, and to the
            // list otherwise.
            if (!Order.TotalPaid.Value.Equals(0m))
                canUrl = "/" + ControllerName + "/ManageOrder?code=" + codeArg;
            //处理完成按钮和取消订单按钮
            string okButton = string.Concat("<input type=\"button\" class=\"btn_2\" value=\"处理完成\" style=\"color:Green;\" onclick=\"if(confirm('确认要提交外呼确认吗？'))location.href='/"
                , ControllerName, "/OkOrder?code=", codeArg, "';\" />");
            string ButtonHtml = string.Concat("<input type=\"button\" id=\"btnCancel\" class=\"btn_2\" value=\"取消订单\" style=\"color:Red;\" onclick=\"JqueryDialog.Open(this,'取消订单', '/B2CSubPage/CancelOrder?code=", codeArg, "&state=105&url=", canUrl, "', 500, 160);\"/>");

            //发起退款按钮
            string returnbutton = string.Concat("<input type=\"button\" class=\"btn_3\" value=\"发起退款\" style=\"display:\"; onclick=\"JqueryDialog.Open(this,'发起退款请求', '/B2CSubPage/RequestRefundment?code="
                , codeArg, "&url=/", ControllerName, "/OrderIndex', 500, 220);\"/>");

            // The cancel button appears only when no cancel record exists. The refund button below
            // needs a cancel record, so the two buttons never appear together.
            if (!_SerCancel.IsExist(code))
                ViewData["ShowBtn"] = ButtonHtml;

            if (_SerCancel.IsExist(code) && !model.OrderModel.TotalPaid.Value.Equals(0m))
                ViewData["ShowBtn"] = ViewData["ShowBtn"] + returnbutton;

            // Fetches get entries of types 0 and 1, newest first.
            var getModel = _SerOrdersGet.GetList(code, new int[] { 0, 1 }).OrderByDescending(a => a.Id).ToList();
            // When IsNormalProcess is 1, no finish button is added.
            if (IsNormalProcess.HasValue && IsNormalProcess.Value == 1)
            {
            }
            else
            {
                bool check = false;
                // When IsNormalProcess is 0, the stricter check applies only if some entry has
                // operate state 504. When IsNormalProcess is null, the check always applies.
                if (IsNormalProcess.HasValue && IsNormalProcess.Value == 0)
                    check = getModel.Exists(a => a.OperatState == 504);
                else
                    check = true;
                // If the check does not apply, the finish button is added directly.
                if (!check)
                {
                    ViewData["ShowBtn"] = ViewData["ShowBtn"] + okButton;
                }
                else
                {
                    // Otherwise the finish button is added only when every operate state in the
                    // history is one of 1001, 503, 504 or 1002. For example, entries 1001 and 504
                    // show it, and any other state hides it. An empty history also shows it.
                    if (getModel.GroupBy(a => a.OperatState).Where(a => !new[] { 1001
                    , 503, 504, 1002 }.Contains(a.Key.Value)).Count() == 0)
                        ViewData["ShowBtn"] = ViewData["ShowBtn"] + okButton;
                }
            }

            return model;
        }

        /// <summary>
        /// Null becomes empty. JavaScriptStringEncode escapes quotes and backslashes for the inline
        /// script, and HtmlAttributeEncode then escapes characters such as the ampersand and the
        /// double quote for the attribute.
        /// </summary>
        private static string ToButtonArg(string value)
        {
            return HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(value ?? string.Empty));
        }
        #endregion


        #endregion
    }
}
