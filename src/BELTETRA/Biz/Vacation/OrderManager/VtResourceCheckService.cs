/*
 * Gives the trade-order resource screen its outsourced product detail by passing the order code
 * straight to VTOrdersDetailService, with no filtering of its own.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.OrderManager
{
    /// <summary>
    /// 同业订单的资源（外采）
    /// </summary>
    public class VtResourceCheckService
    {
        /// <summary>
        /// 订单的产品明细（外采资源）
        /// </summary>
        public VtOrdersDetailModel GetOutsourcingModelByOrderCode(string orderCode)
        {
            return new VTOrdersDetailService().GetVtOrdersDetailByOrderCode(orderCode);
        }
    }
}
