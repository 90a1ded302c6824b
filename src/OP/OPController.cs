/*
 * Handles the operations staff's order screens: an index with pending, handled and completed order
 * lists, paged partial reloads of each list, a filtered order search, and approval of refund
 * requests. Every action reads the current order through the inherited `code` and `GetOrderModel`
 * members. `ExamineOrder` is the only action that writes. It updates the refund request, the order
 * state and the operation log, and on approval it settles the order, credits the member's travel
 * card and records the card history. `OpenOrder` claims the order, redirects to `ManageOrder`, and
 * that action renders the `ModifyOrder` view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.MemTravelCard;
using BELTETRA.NewModels.QModel.Vacation;
using OrderQModel = BELTETRA.NewModels.QModel.Vacation.OrderQModel;
using BELTETRA.Core;
using BELTETRA.Core.Pager;
using Vacation.Controllers.Order;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Biz.Member;
using BELTETRA.Biz.Common;
using BELTETRA.Biz.Vacation.FinancialManager;
using System.Web.UI.WebControls;
using System.Data;
using System;

namespace Vacation.Controllers.OP
{
    /// <summary>
    /// OP管理员控制器
    /// </summary>
    public class OPController : B2CController
    {
        /// <summary>
        /// Stored into each query model's `Action` so that the shared list views build their links
        /// against this controller.
        /// </summary>
        private const string ControllerName = "OP";
        private const string _currentPageUrl = "/Views/OP/";

        /// <summary>
        /// 修改订单的出发地、出发日期、目的地
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public override ActionResult ModifyOrder()
        {
            //OP订单处理
            ViewData.Add("Model", new VtRequestRefundModel());
            // The view always gets a model: an empty one when the order has no refund request,
            // otherwise the stored request.
            if (_SerRequestRefund.IsExist(code))
            {
                ViewData["Model"] = _SerRequestRefund.GetModel(code);
            }

            return View(_currentPageUrl + "ModifyOrder.aspx", GetModel());
        }

        /// <summary>
        /// OP订单首页
        /// </summary>
        /// <returns></returns>
        public ActionResult OPOrderIndex()
        {
            DictionaryBindData();
            OrderQModel.B2CQueryOrder _OrderList = new OrderQModel.B2CQueryOrder();
            _OrderList.Action = ControllerName;
            // Every list on this screen starts at page 1 with 10 rows, the same page size the
            // paging actions below use.
            _OrderList.OrderList = _SerOrderservice.GetProcessingOPOrdersList(1, 10);  //待处理订单   
            // The handled and completed lists are limited to the signed-in employee; the pending
            // list is not.
            _OrderList.DisposalOrderList = _SerOrderservice.GetDisposalOPOrdersList(1, 10, GlobalContext.Current.UserInfo.EmployeeId);  //已处理订单
            // The search list starts empty; `SearchOrder` fills it on request.
            _OrderList.QueryOrderList = new PagedList<VtOrdersModel>();  //订单查询
            _OrderList.CompleteOrderList = _SerOrderservice.GetCompleteOPOrdersList(1, 10, GlobalContext.Current.UserInfo.EmployeeId);  //已完成订单
            return View(_currentPageUrl + "OrderIndex.aspx", _OrderList);
        }

        /// <summary>
        /// 打开订单
        /// </summary>
        /// <returns></returns>
        public override ActionResult OpenOrder()
        {
            // The order is claimed before the redirect, so `ManageOrder` opens an order that has
            // already been taken.
            CollarOrder();
            Response.Redirect("/OP/ManageOrder?code=" + code);
            return ModifyOrder();
        }

        /// <summary>
        /// Managing an order shows the same view and model as `ModifyOrder`.
        /// </summary>
        public override ActionResult ManageOrder()
        {
            return ModifyOrder();
        }

        /// <summary>
        /// 修改审核状态
        /// </summary>
        /// <param name="state">操作状态</param>
        /// <returns></returns>
        public ActionResult ExamineOrder(int state)
        {
            // Loads the refund request for the current order; the steps below change its payout
            // state and read its procedure fee.
            VtRequestRefundModel _model = _SerRequestRefund.GetModel(code);
            // A `state` of 703 sets `PayoutState` to 1 and any other value sets it to 2; the same
            // value 703 gates the settlement and refund branch below.
            _model.PayoutState = state == 703 ? 1 : 2;
            _SerRequestRefund.UpdatePayoutState(_model);
            // The refund request, the order and the main order are updated in that order, and then
            // an operation record is logged. The record's text is the `OperateState` dictionary
            // label for `state`.
            UpdateOrdersGet(code, 0, GetOrderModel.OperateState, state);
            _SerMainOrder.UpdateOrderOperateState(code, state);
            InsertOrdersRecord(code, 2, Dictionary.GetNode("OperateState", state.ToString()).Value);
            //如果审核通过,则计算结算订单的总价格(总成本-退票费)
            if (state == 703)
            {
                VTOrdersService orderService = new VTOrdersService();
                // The settlement total is set from the refund request's procedure fee, passed in
                // as a decimal.
                orderService.SetTotalAccounts(code, (decimal)_model.ProcedureFee);

                ///处理会员信息 
                VtOrdersModel orderModel = GetOrderModel;   //订单Model     
                MemTravelCardExpendHistoryService _TravelCardExpendHistoryService = new MemTravelCardExpendHistoryService();
                VacationMemberService _VacationMemberService = new VacationMemberService();
                VTProceedsRefundService _SerProceedsRefund = new VTProceedsRefundService();
                // Collects this order's add-on detail rows of the cancel-order expense type; their
                // `ReceiveRefundSum` values make up the amount to return.
                var _RefundList = _SerProceedsRefund.GetAdditionOrderDetail(code, (int)ModifyOrderExpenditureType.CancelOrder);
                //remaining是增值订单里面这个取消费用类型的所占的总价钱，_model.ProcedureFee注意手续费
                if (_RefundList.Count > 0)
                {
                    // Sum over decimal? skips null values and gives 0 when every item is null, so
                    // remaining is never null after this line.
                    decimal? remaining = _RefundList.ToList().Sum(a => a.ReceiveRefundSum);
                    // The history entry is written whenever cancel rows exist, even when none of
                    // the branches below changes the balance.
                    MemTravelCardExpendHistoryModel expendHistory = new MemTravelCardExpendHistoryModel();
                    // With a positive fee, the fee is compared with what the member paid net of
                    // the refundable amount. For example, with TotalPaid 1000, remaining 300 and
                    // fee 500, the net paid is 700, which is at least 500, so the full 300 is
                    // credited.
                    if (_model.ProcedureFee > 0 && _model.ProcedureFee != null)
                    {
                        //查看能否退款到旅游卡
                        if (((decimal)orderModel.TotalPaid - (decimal)remaining) >= (decimal)_model.ProcedureFee)
                        {
                            // The balance is read before `UpdateAccountTravelCard` runs, so the
                            // history records the prior balance plus the credit.
                            expendHistory.AccountBalance = _VacationMemberService.GetMemberAccount((int)GetOrderModel.MemberId).TravelCardBalance + remaining;
                            new VacationMemberService().UpdateAccountTravelCard((int)orderModel.MemberId, (decimal)remaining);      //修改会员的账户余额
                        }
                        else
                        {
                            if (((decimal)orderModel.TotalPaid - (decimal)remaining) < (decimal)_model.ProcedureFee)
                            {
                                // The shortfall between the fee and the net paid is deducted from
                                // the refund. For example, with TotalPaid 1000, remaining 300 and
                                // fee 800: 800 − 700 = 100, so the credit becomes 200.
                                remaining = (decimal)remaining - ((decimal)_model.ProcedureFee - ((decimal)orderModel.TotalPaid - (decimal)remaining));
                                expendHistory.AccountBalance = _VacationMemberService.GetMemberAccount((int)GetOrderModel.MemberId).TravelCardBalance + remaining;
                                new VacationMemberService().UpdateAccountTravelCard((int)orderModel.MemberId, (decimal)remaining);      //把剩余价钱退返回到会员账户余额
                            }
                        }
                    }
                    else
                    {
                        // Only a fee of exactly zero credits the full amount here; a negative fee
                        // leaves the balance unchanged.
                        if (((decimal)_model.ProcedureFee).Equals(0))
                        {
                            expendHistory.AccountBalance = _VacationMemberService.GetMemberAccount((int)GetOrderModel.MemberId).TravelCardBalance + remaining;
                            new VacationMemberService().UpdateAccountTravelCard((int)orderModel.MemberId, (decimal)remaining);      //修改会员的账户余额
                        }
                    }
                    expendHistory.ProductType = 1;
                    // Records the amount actually credited, which after the shortfall branch is
                    // the reduced value.
                    expendHistory.UsedCardPrice = (decimal)remaining;
                    expendHistory.ExpendDate = System.DateTime.Now;
                    // The account is fetched again only to get its id.
                    expendHistory.AccountId = _VacationMemberService.GetMemberAccount((int)GetOrderModel.MemberId).AccountId;
                    expendHistory.OrdersCode = code;
                    _TravelCardExpendHistoryService.AddTravelCardExpendHistory(expendHistory);
                }
                // Runs for every approval, whether or not any cancel rows exist.
                new VTResourceCheckService().UpdateByOrderCode(code);   //取消订单时候 修改核对表数据
            }
            // Every outcome returns to the index, which reloads all of its lists.
            return Redirect("/OP/OPOrderIndex");
        }

        /// <summary>
        /// 待处理订单分页加载
        /// </summary>
        /// <param name="PagedIndex"></param>
        /// <returns></returns>
        [HttpPost]
        public override ActionResult ProcessingOrderSetPage(int PagedIndex)
        {
            OrderQModel.B2CQueryOrder _OrderList = new OrderQModel.B2CQueryOrder();
            _OrderList.Action = ControllerName;
            // `PagedIndex` picks the page of the same 10-row list that the index shows first.
            _OrderList.OrderList = _SerOrderservice.GetProcessingOPOrdersList(PagedIndex, 10);  //待处理订单   
            return PartialView("/Views/Order/CommonHtmlControl/QueryOrder/ProcessingOrdersList.ascx", _OrderList);
        }

        /// <summary>
        /// 已处理订单分页
        /// </summary>
        /// <param name="PagedIndex"></param>
        /// <returns></returns>
        [HttpPost]
        public override ActionResult DisposalOrderSetPage(int PagedIndex)
        {
            OrderQModel.B2CQueryOrder _OrderList = new OrderQModel.B2CQueryOrder();
            _OrderList.Action = ControllerName;
            // The list is still limited to the signed-in employee, matching the index.
            _OrderList.DisposalOrderList = _SerOrderservice.GetDisposalOPOrdersList(PagedIndex, 10, GlobalContext.Current.UserInfo.EmployeeId);  //已处理订单
            return PartialView("/Views/Order/CommonHtmlControl/QueryOrder/DisposalOrder.ascx", _OrderList);
        }

        [HttpPost]
        public override ActionResult CompleteSetPage(int PagedIndex)
        {
            OrderQModel.B2CQueryOrder _OrderList = new OrderQModel.B2CQueryOrder();
            _OrderList.Action = ControllerName;
            // The list is limited to the signed-in employee; only this list is rebuilt for the
            // partial view.
            _OrderList.CompleteOrderList = _SerOrderservice.GetCompleteOPOrdersList(PagedIndex, 10, GlobalContext.Current.UserInfo.EmployeeId);  //已完成订单
            return PartialView("/Views/Order/CommonHtmlControl/QueryOrder/CompleteOrder.ascx", _OrderList);
        }

        /// <summary>
        /// 订单查询
        /// </summary>
        /// <param name="_model"></param>
        /// <param name="PagedIndex"></param>
        /// <returns></returns>
        public override ActionResult SearchOrder(VtOrdersModel _model, int PagedIndex)
        {
            OrderQModel.B2CQueryOrder _OrderList = new OrderQModel.B2CQueryOrder();
            _OrderList.Action = ControllerName;
            // Numeric and enum fields are passed as their `ToString()` text; `ProductType` is
            // fixed to "1".
            Parameter[] parameters = new[] { 
                new Parameter("OrdersCode", DbType.String, _model.OrdersCode),  
                new Parameter("OrderState", DbType.Int32, _model.OrderState.ToString()),  
                new Parameter("PayState", DbType.Int32, _model.PayState.ToString()),  
                new Parameter("PayType", DbType.Int32, _model.PayType.ToString()),  
                new Parameter("LinkManName", DbType.String, _model.LinkManName),                      
                new Parameter("LinkManMobile", DbType.String, _model.LinkManMobile),
                new Parameter("ProductType", DbType.String, "1"),
                new Parameter("TeamNum", DbType.String, _model.TeamNum),
                new Parameter("OrderSource", DbType.String, _model.OrderSource.ToString())
            };

            // The database query covers only the five listed order states. The date and
            // product-name filters below run in memory on its result.
            var list = _SerOrderservice.QueryList(parameters, new int[] { (int)B2COrderState.AlreadyBooked, (int)B2COrderState.Complete, (int)B2COrderState.Finished, (int)B2COrderState.Pigeonhole, (int)B2COrderState.Abandon }, _model);
            #region 列表过滤
            // Each date filter uses a pair of form fields and applies only when both are
            // non-empty; a single bound is ignored.
            var CreateDate1 = Request.Form["CreateDate1"];
            var CreateDate2 = Request.Form["CreateDate2"];

            var CreateDate3 = Request.Form["CreateDate3"];
            var CreateDate4 = Request.Form["CreateDate4"];

            var CreateDate5 = Request.Form["CreateDate5"];
            var CreateDate6 = Request.Form["CreateDate6"];

            // Both the record date and the bounds are reduced to calendar dates, so the range
            // includes both end days.
            if (!string.IsNullOrEmpty(CreateDate1) && !string.IsNullOrEmpty(CreateDate2))
                list=list.FindAll(item => item.CreateDate.ToShortDateString().ToDateTime() >= CreateDate1.ToDateTime() && item.CreateDate.ToShortDateString().ToDateTime() <= CreateDate2.ToDateTime());

            if (!string.IsNullOrEmpty(CreateDate3) && !string.IsNullOrEmpty(CreateDate4))
                list = list.FindAll(item => item.LeaveDate.ToShortDateString().ToDateTime() >= CreateDate3.ToDateTime() && item.LeaveDate.ToShortDateString().ToDateTime() <= CreateDate4.ToDateTime());

            if (!string.IsNullOrEmpty(CreateDate5) && !string.IsNullOrEmpty(CreateDate6))
                list = list.FindAll(item => item.FinalPayTime.ToShortDateString().ToDateTime() >= CreateDate5.ToDateTime() && item.FinalPayTime.ToShortDateString().ToDateTime() <= CreateDate6.ToDateTime());


            // Uses `string.Contains`, so the match is case-sensitive and ordinal.
            if (!string.IsNullOrEmpty(_model.ProduceName))
                list = list.FindAll(item => item.ProduceName.Contains(_model.ProduceName));

            #endregion

            // Paging runs after filtering, so the page numbers and count reflect only the rows
            // that passed the filters.
            _OrderList.QueryOrderList = list.ToPagedList(PagedIndex, 10);
            return PartialView("/Views/Order/CommonHtmlControl/QueryOrder/Query.ascx", _OrderList);
        }
    }
}
