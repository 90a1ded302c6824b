/*
 * Reads the delivery rows of an order from VtDelivery.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.OrderManager
{
    /// <summary>
    /// 订单配送信息
    /// </summary>
    public class VtDeliveryService
    {
        public System.Collections.Generic.List<VtDeliveryModel> GetListByOrderCode(string code)
        {
            // All rows of the order, oldest Id first.
            using (var db = DBTools.Open())
                return db.Query<VtDeliveryModel>("select * from VtDelivery where OrdersCode = @code order by Id", new { code }).AsList();
        }

        public VtDeliveryModel GetModelByOrderCode(string code)
        {
            // Only the newest row, by highest Id. With no row it returns an empty model rather
            // than null, so callers can read its properties without a check.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtDeliveryModel>("select * from VtDelivery where OrdersCode = @code order by Id desc limit 1", new { code }) ?? new VtDeliveryModel();
        }
    }
}
