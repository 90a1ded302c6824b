// Stand-in for the client of the B2C web site's order system, which is not part of this program. The real
// system moves an order from one operate state to the next; this replacement makes the same change on the
// order in this program's own database (VtOrders.OperateState, db/30-booking.sql and db/40-orders.sql).
using BELTETRA.Core;
using Dapper;

namespace BELTETRA.Biz.VacationProxy
{
    public class B2CProxy
    {
        /// <summary>
        /// 订单操作状态 oldState → newState（operatorType 0 为系统），只改仍在 oldState 的订单；返回改动的订单数
        /// </summary>
        public int UpdateOrdersGet(string ordersCode, int operatorType, int oldState, int newState)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtOrders set OperateState = @newState where OrdersCode = @ordersCode and OperateState = @oldState", new { ordersCode, oldState, newState });
        }
    }
}
