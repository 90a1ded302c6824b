/*
 * Records cancellation requests in VtCancelOrder and checks whether an order has any, each call on
 * its own connection.
 */
using BELTETRA.Core;
using Dapper;

namespace BELTETRA.Biz.Vacation.OrderManager
{
    /// <summary>
    /// 订单取消申请
    /// </summary>
    public class VTCancelOrder
    {
        /// <summary>
        /// 订单是否有取消申请
        /// </summary>
        public bool IsExist(string code)
        {
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from VtCancelOrder where OrdersCode = @code", new { code }) > 0;
        }

        /// <summary>
        /// 记下订单的取消申请（CancelType 取消类型）
        /// </summary>
        public int Insert(string code, int cancelType, string reason)
        {
            // The time comes from the database's now(). This method does not consult IsExist, so
            // repeated calls add further requests for the same order.
            using (var db = DBTools.Open())
                return db.Execute("insert into VtCancelOrder (OrdersCode, CancelType, Reason, CreateDate) values (@code, @cancelType, @reason, now())", new { code, cancelType, reason });
        }
    }
}
