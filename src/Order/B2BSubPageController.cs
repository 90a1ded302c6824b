/*
 * Adds channel (B2B) steps on top of the inherited B2C order sub-pages: a page for confirming
 * receipt of payment, its save endpoint, and the sign-in completion step. It relies on base-class
 * members for the current order, its code, the view path and the order and order-get services.
 * SignOK moves the order to its next operate state according to the order source, records history,
 * and returns a script that sends the browser back to the matching sign-in list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.NewModels.Model.Vacation;

namespace Vacation.Controllers.Order
{
    public class B2BSubPageController : B2CSubPageController
    {
        private const string ControllerName = "B2BSubPage";

        #region 渠道订单确认收款
        /// <summary>
        /// 渠道确认收款
        /// </summary>
        /// <param name="orderCode">订单编号</param>
        /// <param name="teamNum">团号</param>
        /// <returns></returns>
        public ActionResult VerifyReceip(string orderCode, string teamNum)
        {
            // Gathers the order's pay type and the FinanceInOutMode options for the confirmation
            // form, then renders it with the order loaded by code.
            BELTETRA.Biz.Vacation.CrmDistributorsService distributorsService = new BELTETRA.Biz.Vacation.CrmDistributorsService();

            ViewData["PayType"] = distributorsService.GetPayType(orderCode);//订单付款方式
            ViewData["FinanceInOutMode"] = new BELTETRA.Core.Tools.XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionaryList("FinanceInOutMode");

            BELTETRA.NewModels.Model.Vacation.VtOrdersModel ordersModel = new BELTETRA.Biz.Vacation.VTOrdersService().GetOrdersByCode(orderCode);

            return View(_currentPageUrl + "BalanceVerifyReceip.aspx", ordersModel);
        }

        /// <summary>
        /// 结算确认收款
        /// </summary>
        public String SaveSum(
            int? payType, int? financeInOutMode, decimal sum, decimal? addSum, string code)
        {
            // The returned script tells the parent page's dialog that the submission completed.
            return "<script type=\"text/javascript\">window.parent.JqueryDialog.SubmitCompleted('', true, true);</script>";
        }
        #endregion

        /// <summary>
        /// 跳转到控制中心签到成功和失败的页面
        /// </summary>
        /// <returns></returns>
        public string SignOK()
        {
            // Each transition runs four steps in this order: clear all existing order-get entries,
            // insert a history entry for the new state, update the order's operate state, and
            // write an order record with the state's display name from OperateState.
            var orderMod = GetOrderModel;
            // Order source 3 maps 404 to 100 and 401 to 403. Order source 4 maps 604 to 100 and
            // 601 to 603. Any other state is left as it is, but the redirect still happens.
            if (orderMod.OrderSource == 3)//如果是独立子客户
            {
                if (orderMod.OperateState == 404)//如果处于待签到
                {
                    if (orderMod.ProductType == 1 || (new int[] { 2, 3, 4 }.Contains(orderMod.ProductType) && orderMod.IsSum == 1))
                    {
                        _SerOrdersGet.ClearOrderAllGet(code);
                        InsertOrderGet(code, 100, (int)OrderGetState.历史);
                        _SerOrderservice.UpdateOperateState(code, 100);
                        InsertOrdersRecord(code, 2, BELTETRA.Core.Dictionary.GetNode("OperateState", "100").Value);
                    }
                    else
                    {
                        _SerOrdersGet.ClearOrderAllGet(code);
                        InsertOrderGet(code, 100, (int)OrderGetState.历史);
                        _SerOrderservice.UpdateOperateState(code, 100);
                        InsertOrdersRecord(code, 2, BELTETRA.Core.Dictionary.GetNode("OperateState", "100").Value);
                    }
                }
                else if (orderMod.OperateState == 401) //如果处于出团中
                {
                    _SerOrdersGet.ClearOrderAllGet(code);
                    InsertOrderGet(code, 403, (int)OrderGetState.历史);
                    _SerOrderservice.UpdateOperateState(code, 403);
                    InsertOrdersRecord(code, 2, BELTETRA.Core.Dictionary.GetNode("OperateState", "403").Value);
                }

                // Source 3 returns to the B2B sign list, source 4 to the shop sign list, and every
                // other source also goes to the B2B list.
                return "<script type=\"text/javascript\">location.href = '/B2BSignOrder/SignOrderIndex';</script>";
            }
            else if (orderMod.OrderSource == 4) //如果订单来源为门店订单
            {
                if (orderMod.OperateState == 604)//如果处于待签到
                {
                    if (orderMod.ProductType == 1 || (new int[] { 2, 3, 4 }.Contains(orderMod.ProductType) && orderMod.IsSum == 1))
                    {
                        _SerOrdersGet.ClearOrderAllGet(code);
                        InsertOrderGet(code, 100, (int)OrderGetState.历史);
                        _SerOrderservice.UpdateOperateState(code, 100);
                        InsertOrdersRecord(code, 2, BELTETRA.Core.Dictionary.GetNode("OperateState", "100").Value);
                    }
                    else
                    {
                        _SerOrdersGet.ClearOrderAllGet(code);
                        InsertOrderGet(code, 100, (int)OrderGetState.历史);
                        _SerOrderservice.UpdateOperateState(code, 100);
                        InsertOrdersRecord(code, 2, BELTETRA.Core.Dictionary.GetNode("OperateState", "100").Value);
                    }
                }
                else if (orderMod.OperateState == 601) //如果处于出团中
                {
                    _SerOrdersGet.ClearOrderAllGet(code);
                    InsertOrderGet(code, 603, (int)OrderGetState.历史);
                    _SerOrderservice.UpdateOperateState(code, 603);
                    InsertOrdersRecord(code, 2, BELTETRA.Core.Dictionary.GetNode("OperateState", "603").Value);
                }

                return "<script type=\"text/javascript\">location.href = '/ShopSign/SignOrderIndex';</script>";
            }
            else
                return "<script type=\"text/javascript\">location.href = '/B2BSignOrder/SignOrderIndex';</script>";
        }
    }
}
