/*
 * Handles the payment entry point for a distributor's B2B order: InitPayPage takes an order code
 * and asks VtResourceCheckService for that order's outsourcing record.
 */
using System.Security.Cryptography;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation.OrderManager;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Web.MVC.Controllers;


namespace Vacation.Controllers.Order.B2B.OrderPay
{
    /// <summary>
    /// B端分销商订单支付
    /// </summary>
    public class B2BOrderPayController : BaseController
    {
        
        /// <summary>
        /// 构造函数
        /// </summary>
        public B2BOrderPayController()
        {

        }
       
        /// <summary>
        /// 到支付
        /// </summary>
        /// <param name="orderCode">订单编码</param>
        /// <returns></returns>
        public ActionResult InitPayPage(string orderCode)
        {
            var checkService = new VtResourceCheckService();
            // The order code is passed through as given, with no check here for null or empty
            // values.
            checkService.GetOutsourcingModelByOrderCode(orderCode);
            return null;
        }
       
    }
}
