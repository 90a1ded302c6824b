/*
 * Drives the shop's sign-order screens. The list actions fill the inherited OrderModel from
 * _service in pages of 10 rows. They render either full pages under _currentPageUrl or partial
 * lists under the shared B2B query views. The order detail pages all take their model from
 * ShowButton: ShowOrder, ModifyOrder, and OpenOrder after it calls CollarOrder. ShowButton loads
 * the order named by the inherited code and sums its recorded receipts. It then appends HTML
 * button markup to ViewData["ShowButton"] according to the order's operate state, pay state and
 * IsSum flag, passing every order code in that markup through UrlArg first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Core;
using BELTETRA.Model.Enum;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation.OrderQModel;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.QModel.Vacation;

namespace Vacation.Controllers.Order
{
    public class ShopSignController : B2BSignOrderController
    {
        /// <summary>
        /// Prefix for this controller's own view files; the list partials and search results use
        /// fixed paths under /Views/Order/B2B/QueryOrder instead.
        /// </summary>
        public string _currentPageUrl = "/Views/Order/ShopSign/";
        /// <summary>
        /// Used both as the Action tag on OrderModel and as the first path segment of the redirect
        /// URL built in OpenOrder.
        /// </summary>
        public string ControllerName = "ShopSign";

        /// <summary>
        /// Tags the shared query model with this controller's name.
        /// </summary>
        public ShopSignController()
        {
            OrderModel.Action = ControllerName;
        }


        public override ActionResult ShowOrder()
        {
            // Renders the same ShowButton model and button markup as ModifyOrder, only with the
            // ShowOrder page.
            return View(_currentPageUrl + "ShowOrder.aspx", ShowButton());
        }

        public override ActionResult OpenOrder()
        {
            CollarOrder();
            // Sends the browser to this controller's ManageOrder action with the order code
            // appended as is to the query string.
            Response.Redirect("/" + ControllerName + "/ManageOrder?code=" + code);
            return ModifyOrder();
        }

        #region  销售处理中心

        public override ActionResult SignOrderIndex()
        {
            // Each list starts at page 1 with 10 rows, matching the fixed page size the paging
            // actions below use.
            OrderModel.OrderList = _service.ShopQueryTeamOrders(1, 10);
            OrderModel.OutGroupOrderList = _service.ShopQueryOutTeamOrders(1, 10);
            OrderModel.DisposalOrderList = _service.ShopQueryMyGetOrder(GlobalContext.Current.UserInfo.EmployeeId, 1, 10);
            OrderModel.CompleteOrderList = _service.ShopQueryMyDisposeOrders(GlobalContext.Current.UserInfo.EmployeeId, 1, 10);
            // An empty list, so the search results area renders with no rows until SearchB2BOrder
            // fills it.
            OrderModel.QueryOrderList = new PagedList<VtOrdersModel>();
            return View(_currentPageUrl + "SignOrderIndex.aspx", OrderModel);
        }

        public override ActionResult SearchB2BOrder(B2BOrdersQModels model, int PageIndex)
        {
            // The six date bounds are read from the raw form rather than from model binding, so
            // whatever the binder put in these fields is overwritten, and a missing form field
            // leaves null.
            model.OrderModel.CreateDate1 = Request.Form["CreateDate1"];
            model.OrderModel.CreateDate2 = Request.Form["CreateDate2"];
            model.OrderModel.CreateDate3 = Request.Form["CreateDate3"];
            model.OrderModel.CreateDate4 = Request.Form["CreateDate4"];
            model.OrderModel.CreateDate5 = Request.Form["CreateDate5"];
            model.OrderModel.CreateDate6 = Request.Form["CreateDate6"];
            // Results go into the controller's OrderModel, not the bound model, and only the
            // Query.ascx partial is rendered, with the page size fixed at 10.
            OrderModel.QueryOrderList = _service.ShopQueryAllOrdes(model.OrderModel, PageIndex, 10);
            return View("/Views/Order/B2B/QueryOrder/Query.ascx", OrderModel);
        }

        public override ActionResult ProcessingEvent(int PageIndex)
        {
            // Each paging action refreshes only its own list on OrderModel and returns just that
            // list's partial.
            OrderModel.OrderList = _service.ShopQueryTeamOrders(PageIndex, 10);
            return View("/Views/Order/B2B/QueryOrder/ProcessingOrdersList.ascx", OrderModel);
        }

        public override ActionResult OutGroupEvent(int PageIndex)
        {
            OrderModel.OutGroupOrderList = _service.ShopQueryOutTeamOrders(PageIndex, 10);
            return View("/Views/Order/B2B/QueryOrder/OutGroupOrdersList.ascx", OrderModel);
        }

        /// <summary>
        /// Both this list and the completed list are limited to the logged-in employee.
        /// </summary>
        public override ActionResult DisplsealEvent(int PageIndex)
        {
            OrderModel.DisposalOrderList = _service.ShopQueryMyGetOrder(GlobalContext.Current.UserInfo.EmployeeId, PageIndex, 10);
            return View("/Views/Order/B2B/QueryOrder/DisposalOrder.ascx", OrderModel);
        }

        public override ActionResult CompleteEvent(int PageIndex)
        {
            OrderModel.CompleteOrderList = _service.ShopQueryMyDisposeOrders(GlobalContext.Current.UserInfo.EmployeeId, PageIndex, 10);
            return View("/Views/Order/B2B/QueryOrder/CompleteOrder.ascx", OrderModel);
        }
        #endregion

        #region 订单管理 详情
        [HttpGet]
        public override ActionResult ModifyOrder()
        {
            return View(_currentPageUrl + "ModifySignOrder.aspx", ShowButton());
        }
        private OrderManageQModel ShowButton()
        {
            // InitData receives the order code and the physical path of
            // ~/XMLDocument/Dictionary.xml mapped from the application root.
            var data = _Orderservice.InitData(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            // Everything below dereferences data.B2CModel.OrderModel and ProductModel, so both are
            // expected to be non-null for this code.
            data.B2CModel = GetModel();
            VtOrdersModel vt = data.B2CModel.OrderModel;
            int state = vt.OperateState;
            
            

            // Only receipts in the 人民币 currency are fetched, so yishou counts that currency alone.
            List<VtProceedsRefundModel> receiptList = _SerProceedsRefundService.GetListByOrderCode(code, (int)CurrencyTypeEnum.人民币);
            // Summing nullable amounts skips nulls and yields 0 for an empty list, so .Value does
            // not fail on an order with no receipts; receipts of 500 and 1500 give yishou 2000.
            decimal yishou = receiptList.Sum(a => a.ReceiveRefundSum).Value;
            // Encoded once here and reused in every button's link.
            string codeArg = UrlArg(code);
            string querenshouk = "<input type=\"button\" class=\"btn_3\" value=\"确认收款\" onclick=\"JqueryDialog.Open(this,'确认收款', '/B2CSubPage/SignReceivables?code=" + codeArg + "', 600, 540);\" />";//已收-应收对比，小于 出现
            string queren = "<input type=\"button\" class=\"btn_3\" value=\"确认处理\" onclick=\"if(confirm('确认要执行[确认处理]吗?,确认后将订单流转!'))location.href='/B2BSubPage/SignOK?code=" + codeArg + "';\"/>";
            string zutuanTongzhishubtn = "<input type=\"button\" class=\"btn_5\" value=\"下载成团通知书和账单\" onclick=\"location.href='/B2BSubPage/PrintZTGroup?code=" + codeArg + "';\" />";
            string chutuanbtn = "<input type=\"button\" class=\"btn_4\" value=\"下载出团通知书\" onclick=\"location.href='/B2CSubPage/PrintOutGroup?code=" + codeArg + "';\" />";
            string yukuanbtn = "<input type=\"button\" class=\"btn_4\" value=\"下载出团余款账单\" onclick=\"location.href='/B2CSubPage/BalanceBilling?code=" + codeArg + "';\" />";
            string dayintuikuanbtn = "<input type=\"button\" class=\"btn_3\" value=\"打印退款单\" onclick=\"window.open('/B2CSubPage/RefundBill?code=" + codeArg + "');\"/>";
            string xinchengbtn = "<input type=\"button\" class=\"btn_3\" value=\"下载行程单\" onclick=\"window.open('/B2CSubPage/DownSingleTrip?code=" + codeArg + "&amp;teamCode=" + UrlArg(vt.TeamNum) + "&amp;productCode=" + UrlArg(data.B2CModel.ProductModel.InformationCode) + "');\" />";
            string qxwcbtn = "<input type=\"button\" class=\"btn_3\" value=\"取消完成\" onclick=\"if(confirm('确认要执行取消完成吗？'))location.href='/B2CSubPage/PrintRefundBill?code=" + codeArg + "';\" />";

            if (state == (int)OrderStateEnum.已确认)
            {
                if (vt.PayState != (int)OrderPayStateEnum.订单已支付)
                {
                    //如果总价支付状态为未付款 则出现 确认收款
                    if ((vt.IsSum == StateEnum.价格未自动处理.GetHashCode() || vt.IsSum == StateEnum.手动调价后.GetHashCode()) && vt.TotalPaid.Value.Equals(0))
                    {
                        // ViewData["ShowButton"] starts as null; object-plus-string concatenation
                        // treats it as empty, so each += appends markup in the order the checks
                        // run.
                        ViewData["ShowButton"] += querenshouk;
                    }
                    else if (vt.IsSum == StateEnum.手动调价后.GetHashCode() && vt.TotalPaid.Value != vt.FrontMoney)
                    {
                        ViewData["ShowButton"] += querenshouk;
                    }
                }
                // The group notice download is offered for every confirmed order regardless of
                // payment.
                ViewData["ShowButton"] += zutuanTongzhishubtn;//成团通知书
                // With IsSum 手动调价后, FrontMoney 1000 and TotalAccounts 3000, receipts totalling
                // 1000 match FrontMoney and add queren; the chained else-ifs add it at most once.
                if (new[] { (int)OrderPayStateEnum.订单已支付, (int)OrderPayStateEnum.超付 }.Contains(vt.PayState))
                {
                    //---7、确定支付；确定支付后：
                    //当订单价格未自动处理完成前：如果已收金额大于等于总应收金额（即“是否分单处理完成”为否 且 已收-应收对比，大于等于 出现）
                    if (vt.IsSum == StateEnum.价格未自动处理.GetHashCode() && yishou >= vt.TotalAccounts)
                    {
                        ViewData["ShowButton"] += queren;
                    }//当订单价格自动处理完成（“是否分单处理完成”为是）：a。如果“已收金额=支付要求”时(即“是否分单处理完成”为是 且 已收-应收对比 等于 定金金额）则出现确认处理
                    else if (vt.IsSum == StateEnum.手动调价后.GetHashCode())
                    {//b。如果“已收金额=总应收金额”时（即“是否分单处理完成”为是 且 已收-应收对比 等于 全款金额） 则出现确认处理
                        if (yishou.Equals(vt.FrontMoney))
                        {
                            ViewData["ShowButton"] += queren;
                        }
                        else if (yishou.Equals(vt.TotalAccounts))
                        {
                            ViewData["ShowButton"] += queren;
                        }
                        else if (vt.TotalAccounts.Equals(vt.TotalPaid.Value))
                        {
                            ViewData["ShowButton"] += queren;
                        }
                    }
                }
            }
            else if (state == (int)OrderStateEnum.出团通知)
            {
                // The two checks inside are separate ifs, but IsSum cannot match both members, so
                // at most one receipt button is added.
                if (vt.TotalAccounts > 0)//分单应收大于0时才有收款操作
                {
                    if (vt.IsSum == StateEnum.手动调价后.GetHashCode() && !vt.TotalAccounts.Equals(vt.TotalPaid.Value))
                    {//如果已分单处理完成 并且已收款没有与应收相等 继续显示 确认收款
                        ViewData["ShowButton"] += querenshouk;
                    }
                    if (vt.IsSum == StateEnum.价格未自动处理.GetHashCode() && vt.TotalPaid.Value.Equals(0))
                    {
                        ViewData["ShowButton"] += querenshouk;
                    }
                }
                ViewData["ShowButton"] += chutuanbtn;//这里出现的按钮是待收账见面出现的按钮
                // Compares TotalPaid stored on the order, not the summed receipts in yishou;
                // TotalPaid 1000 against TotalAccounts 3000 adds the balance bill.
                if (vt.TotalPaid.Value < vt.TotalAccounts)
                {//如果已收小于应收时，显示出团余款账单
                    ViewData["ShowButton"] += yukuanbtn;
                }
                // These checks use the literals 1 and 2 for IsSum rather than the StateEnum
                // members used above.
                if (vt.IsSum == 1 && yishou >= vt.TotalAccounts)
                {//如果是分单处理 并且已收大于应收 显示确认处理
                    ViewData["ShowButton"] += queren;
                }
                else if (vt.IsSum == 2)
                {//如果是自动计算价格 并且已收为定金金额 则出现确认处理
                    if (yishou.Equals(vt.FrontMoney) && vt.OperateState != (int)OrderStateEnum.出团通知)
                    {
                        ViewData["ShowButton"] += queren;
                    }//如果已收为全款 并且订单状态为出团通知，则出现确认处理
                    else if (yishou.Equals(vt.TotalAccounts) && vt.OperateState == (int)OrderStateEnum.出团通知)
                    {
                        ViewData["ShowButton"] += queren;
                    }//如果已收=应收 则出现确认处理
                    else if (vt.TotalAccounts.Equals(vt.TotalPaid.Value))
                    {
                        ViewData["ShowButton"] += queren;
                    }
                }
            }
            else if (state == (int)OrderStateEnum.退款中)
            {//如果订单状态（取消中）则出现打印退款单
                ViewData["ShowButton"] += dayintuikuanbtn;
            }
            // The trip download is appended for every state, after any state-specific buttons; its
            // link also carries the encoded team number and product code.
            ViewData["ShowButton"] += xinchengbtn;
            if (vt.OperateState == (int)OrderStateEnum.退款中)
            {//如果订单状态（退款中）则出现取消完成
                // For a 退款中 order the buttons therefore end in this order: refund bill, trip
                // sheet, cancel completion.
                ViewData["ShowButton"] += qxwcbtn;
            }
            return data;//返回数据啊。。。
        }

        private static string UrlArg(object value)
        {
            // Encodes inside-out for the three contexts the value lands in: first as a URL query
            // value, then as content of a single-quoted JavaScript string, then as an HTML
            // attribute value. For example, "A&B" becomes "A%26B" after the first step, and the
            // later steps leave it unchanged.
            return HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(Convert.ToString(value))));
        }
        #endregion
    }
}
