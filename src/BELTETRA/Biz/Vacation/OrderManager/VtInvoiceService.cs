/*
 * Reads an order's invoice request from VtInvoice.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.OrderManager
{
    /// <summary>
    /// 订单开票要求
    /// </summary>
    public class VtInvoiceService
    {
        public VtInvoiceModel GetModelByOrderCode(string code)
        {
            // Returns the newest row by Id, or an empty model when the order has none, never null.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtInvoiceModel>("select * from VtInvoice where OrdersCode = @code order by Id desc limit 1", new { code }) ?? new VtInvoiceModel();
        }
    }
}
