/*
 * Drives the list pages and the edit page for B2B sign-type orders. The constructor binds
 * dictionary data and prepares a B2BOrdersQModels whose Action names this controller. Each list
 * action fills one of its order lists through the inherited _service and renders a view under
 * PathView. ModifyOrder loads the order for the inherited code through _Orderservice and
 * ShowButton. ShowButton chooses, from the order's OperateState, PayState, IsSum and payment
 * amounts, which HTML buttons to concatenate into ViewData["ShowButton"].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation.OrderManager.MangerService;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation.OrderQModel;
using BELTETRA.Web.MVC.Controllers;

namespace Vacation.Controllers.Order
{

    /// <summary>
    /// 专项签单操作单
    /// </summary>
    public class B2BSignOrderController : B2BController
    {
        /// <summary>
        /// 操作单服务
        /// </summary>
        protected readonly B2BOrderManageService _Orderservice;

        /// <summary>
        /// B2C操作单
        /// </summary>
        protected B2BOrdersQModels OrderModel;

        /// <summary>
        /// 视图路径
        /// </summary>
        protected string PathView = "/Views/Order/B2B/";

        /// <summary>
        /// 控制器名称
        /// </summary>
        protected string Action = "B2BSignOrder";

        /// <summary>
        /// 初始化b2c操作单
        /// </summary>
        public B2BSignOrderController()
        {
            // DictionaryBindData runs before any action so the inherited dictionary data is ready.
            // OrderModel.Action is set here so views built from OrderModel link back to
            // B2BSignOrder.
            DictionaryBindData();
            OrderModel = new B2BOrdersQModels();
            OrderModel.Action = Action;
            _Orderservice = new B2BOrderManageService();
        }

        /// <summary>
        /// 打开
        /// </summary>
        /// <returns></returns>
        public override ActionResult OpenOrder()
        {
            // CollarOrder decides between sending the browser to ManageOrder for the same order
            // code and building the modify page.
            if (CollarOrder())
            {
                Response.Redirect("/" + Action + "/ManageOrder?code=" + code);
            }
            return ModifyOrder();
        }

        /// <summary>
        /// 修改方法
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public override ActionResult ModifyOrder()
        {
            // ShowButton both returns the page model and fills ViewData["ShowButton"], so it must
            // run before the view renders.
            return View(PathView + "ModifySignOrder.aspx", ShowButton());
        }

        /// <summary>
        /// b2b签单类型操作单
        /// </summary>
        /// <returns></returns>
        public virtual ActionResult SignOrderIndex()
        {
            // The index loads the first page of 10 rows for all four lists at once; the per-list
            // actions below each reload a single list for another page.
            OrderModel.OrderList = _service.QueryTeamOrders(1, 10);
            OrderModel.OutGroupOrderList = _service.QueryOutTeamOrders(1, 10);
            OrderModel.DisposalOrderList = _service.QueryMyGetOrder(GlobalContext.Current.UserInfo.EmployeeId, 1, 10);
            OrderModel.CompleteOrderList = _service.QueryMyDisposeOrders(GlobalContext.Current.UserInfo.EmployeeId, 1, 10);
            // An empty QueryOrderList lets the search section render before any search has been
            // made.
            OrderModel.QueryOrderList = new BELTETRA.Core.PagedList<VtOrdersModel>();
            return View(PathView + "SignOrderIndex.aspx", OrderModel);
        }

        /// <summary>
        /// 处理中一览
        /// </summary>
        /// <param name="PageIndex"></param>
        /// <returns></returns>
        public override ActionResult ProcessingEvent(int PageIndex)
        {
            // Only OrderList is filled for this partial; the other lists on the fresh OrderModel
            // stay as the constructor left them.
            OrderModel.OrderList = _service.QueryTeamOrders(PageIndex, 10);
            return View(PathView + "QueryOrder/ProcessingOrdersList.ascx", OrderModel);
        }

        /// <summary>
        /// 出团未达一览
        /// </summary>
        /// <returns></returns>
        public virtual ActionResult OutGroupEvent(int PageIndex)
        {
            OrderModel.OutGroupOrderList = _service.QueryOutTeamOrders(PageIndex, 10);
            return View(PathView + "QueryOrder/OutGroupOrdersList.ascx", OrderModel);
        }

        /// <summary>
        /// 处理单一览
        /// </summary>
        /// <returns></returns>
        public override ActionResult DisplsealEvent(int PageIndex)
        {
            OrderModel.DisposalOrderList = _service.QueryMyGetOrder(GlobalContext.Current.UserInfo.EmployeeId, PageIndex, 10);
            return View(PathView + "QueryOrder/DisposalOrder.ascx", OrderModel);
        }

        /// <summary>
        /// 已完成一览
        /// </summary>
        /// <returns></returns>
        public override ActionResult CompleteEvent(int PageIndex)
        {
            OrderModel.CompleteOrderList = _service.QueryMyDisposeOrders(GlobalContext.Current.UserInfo.EmployeeId, PageIndex, 10);
            return View(PathView + "QueryOrder/CompleteOrder.ascx", OrderModel);
        }

        /// <summary>
        /// 查询订单
        /// </summary>
        /// <param name="model"></param>
        /// <param name="PageIndex"></param>
        /// <returns></returns>
        public override ActionResult SearchB2BOrder(B2BOrdersQModels model, int PageIndex)
        {
            model.Action = Action;
            // The six date bounds are read straight from Request.Form and overwrite whatever the
            // binder put into OrderModel, so the form fields must carry exactly these names.
            model.OrderModel.CreateDate1 = Request.Form["CreateDate1"];
            model.OrderModel.CreateDate2 = Request.Form["CreateDate2"];
            model.OrderModel.CreateDate3 = Request.Form["CreateDate3"];
            model.OrderModel.CreateDate4 = Request.Form["CreateDate4"];
            model.OrderModel.CreateDate5 = Request.Form["CreateDate5"];
            model.OrderModel.CreateDate6 = Request.Form["CreateDate6"];
            model.QueryOrderList = _service.QueryAllOrdes(model.OrderModel, PageIndex, 10);
            return View(PathView + "QueryOrder/Query.ascx", model);
        }

        /// <summary>
        /// 按钮显示
        /// </summary>
        /// <returns></returns>
        private OrderManageQModel ShowButton()
        {
            //按钮方法
            OrderManageQModel model = _Orderservice.InitData(code, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            // GetModel supplies the order and product details. Every button below carries the
            // inherited order code, and the trip button also carries the team number and product
            // code.
            model.B2CModel = GetModel();
            VtOrdersModel omodel = model.B2CModel.OrderModel;
            int openStatus = omodel.OperateState;//订单状态
            // Each button is a ready-made HTML string with the order code built into its link;
            // only the ones chosen by the checks below reach the page.
            string btnGroupBill = "<input type=\"button\" class=\"btn_5\" value=\"下载成团通知书和账单\" onclick=\"location.href='/B2BSubPage/PrintZTGroup?code=" + code + "';\" />";
            string btnReceive = "<input type=\"button\" class=\"btn_3\" value=\"确认收款\" onclick=\"JqueryDialog.Open(this,'确认收款', '/B2CSubPage/SignReceivables?code=" + code + "', 600, 540);\" />";
            string btnComplete = "<input type=\"button\" class=\"btn_3\" style=\"color:green\" value=\"处理完成\" onclick=\"if(confirm('确认要执行[确认处理]吗?,确认后将订单流转!'))location.href='/B2BSubPage/SignOK?code=" + code + "';\"/>";
            string btnOutGroupNotice = "<input type=\"button\" class=\"btn_4\" value=\"下载出团通知书\" onclick=\"location.href='/B2CSubPage/PrintOutGroup?code=" + code + "';\" />";
            string btnBalanceBill = "<input type=\"button\" class=\"btn_4\" value=\"下载出团余款账单\" onclick=\"location.href='/B2CSubPage/BalanceBilling?code=" + code + "';\" />";
            string btnRefundBill = "<input type=\"button\" class=\"btn_3\" value=\"打印退款单\" onclick=\"window.open('/B2CSubPage/RefundBill?code=" + code + "');\"/>";
            string btnTrip = "<input type=\"button\" class=\"btn_3\" value=\"下载行程单\" onclick=\"window.open('/B2CSubPage/DownSingleTrip?code=" + code + "&teamCode=" + omodel.TeamNum + "&productCode=" + model.B2CModel.ProductModel.InformationCode + "');\" />";
            string btnCancelComplete = "<input type=\"button\" class=\"btn_3\" value=\"取消完成\" onclick=\"if(confirm('确认要执行取消完成吗？'))location.href='/B2CSubPage/PrintRefundBill?code=" + code + "';\" />";
            // Sum skips null amounts and returns 0 for an empty list, so Value is always present;
            // for example, rows of 1000, null and 500 give 1500.
            List<VtProceedsRefundModel> collectionList = _SerProceedsRefundService.GetListByOrderCode(code, 1);
            // ReSharper disable once PossibleInvalidOperationException
            decimal sum = collectionList.Sum(a => a.ReceiveRefundSum).Value;//已收款项总和
            // For OperateState 401 the complete button and the receive button are chosen
            // independently, so both can appear, and the group bill button is always added after
            // them.
            if (openStatus == 401)
            {
                // ReSharper disable once PossibleNullReferenceException
                if (new[] { 2, 4 }.Contains(omodel.PayState))
                {
                    //收款状态判定(全款,部分支付) 收款总和 大于等于订单合计款项
                    if (omodel.IsSum == 1 && sum >= omodel.TotalAccounts)
                    {
                        ViewData["ShowButton"] += btnComplete;
                    }
                    else if (omodel.IsSum == 2)//定金团
                    {
                        // For IsSum 2, completion is offered when the received sum equals either
                        // the deposit or the full total, or else when TotalPaid equals the total.
                        // For example, with FrontMoney 1000 and TotalAccounts 5000, receipts of
                        // 1000 qualify, but receipts of 3000 do not unless TotalPaid is 5000.
                        if (sum.Equals(omodel.FrontMoney))
                        {
                            ViewData["ShowButton"] += btnComplete;
                        }
                        else if (sum.Equals(omodel.TotalAccounts))
                        {
                            ViewData["ShowButton"] += btnComplete;
                        }
                        else
                        {
                            if (omodel.TotalAccounts.Equals(omodel.TotalPaid.Value))
                            {
                                ViewData["ShowButton"] += btnComplete;
                            }
                        }
                    }
                }
                // ReSharper disable once SpecifyACultureInStringConversionExplicitly,PossibleNullReferenceException
                if (omodel.PayState != 2)
                {

                    // A receive button is offered when nothing has been paid yet, or for IsSum 2
                    // when TotalPaid differs from the deposit; IsSum 2 with FrontMoney 1000 and
                    // TotalPaid 1000 shows none. PayState 2 suppresses it entirely.
                    if ((omodel.IsSum == 1 || omodel.IsSum == 2) && omodel.TotalPaid.Value.Equals(0))
                    {
                        ViewData["ShowButton"] += btnReceive;
                    }
                    else if (omodel.IsSum == 2 && omodel.TotalPaid.Value != omodel.FrontMoney)
                    {
                        ViewData["ShowButton"] += btnReceive;
                    }
                }
                ViewData["ShowButton"] += btnGroupBill;
            }
            // For OperateState 404 there is no PayState filter: IsSum 1 is offered completion once
            // the sum reaches TotalAccounts, and IsSum 2 once the sum or TotalPaid equals it. The
            // out-group notice is always added.
            if (openStatus == 404)
            {
                //收款状态判定(全款,部分支付) 收款总和 大于等于订单合计款项
                if (omodel.IsSum == 1 && sum >= omodel.TotalAccounts)
                {
                    ViewData["ShowButton"] += btnComplete;
                }
                else if (omodel.IsSum == 2)//定金团
                {
                    if (sum.Equals(omodel.FrontMoney) && omodel.OperateState != 404)
                    {
                        ViewData["ShowButton"] += btnComplete;
                    }
                    else if (sum.Equals(omodel.TotalAccounts) && omodel.OperateState == 404)
                    {
                        ViewData["ShowButton"] += btnComplete;
                    }
                    else
                    {
                        if (omodel.TotalAccounts.Equals(omodel.TotalPaid.Value))
                        {
                            ViewData["ShowButton"] += btnComplete;
                        }
                    }
                }

                // Receive buttons appear only when there is a total to collect: for IsSum 2 while
                // TotalPaid differs from the total, and for IsSum 1 only before any payment.
                if (omodel.TotalAccounts > 0)
                {
                    if (omodel.IsSum == 2)
                    {
                        if (!omodel.TotalAccounts.Equals(omodel.TotalPaid.Value))
                        {
                            ViewData["ShowButton"] += btnReceive;
                        }
                    }

                    if (omodel.IsSum == 1)
                    {
                        if (omodel.TotalPaid.Value.Equals(0))
                        {
                            ViewData["ShowButton"] += btnReceive;
                        }
                    }
                }

                ViewData["ShowButton"] += btnOutGroupNotice;
                // The balance bill is offered while TotalPaid is below the total, for example 1000
                // paid of 5000.
                if (omodel.TotalPaid.Value < omodel.TotalAccounts)
                {
                    ViewData["ShowButton"] += btnBalanceBill;
                }
            }

            // For OperateState 206 only the refund bill and cancel-complete buttons are added
            // ahead of the trip button.
            if (openStatus == 206)
            {
                ViewData["ShowButton"] += btnRefundBill + btnCancelComplete;
            }
            // The trip button is appended for every state. Because += concatenates onto whatever
            // ViewData already holds, with null treated as empty, buttons appear in the order they
            // were added.
            ViewData["ShowButton"] += btnTrip;
            return model;
        }
    }
}
