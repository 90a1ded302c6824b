/*
 * Reads VtOrders rows by order code or by distributor, and updates single fields of one order:
 * operate state, totals, paid state, pay time and TotalPocket. Each method opens its own
 * connection. The updates return the row count from Execute, which is 0 when the order code is
 * unknown.
 */
using Dapper;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 订单
    /// </summary>
    public class VTOrdersService
    {
        /// <summary>
        /// 某一分销商的订单，新的在前
        /// </summary>
        public PagedList<VtOrdersModel> GetOrderPageListByDistributorCode(VtOrdersModel model, int pagedIndex, int pagedSize, string dictPath)
        {
            // Paged through DBTools.QueryPaged; OrdersCode desc breaks ties between orders created
            // at the same moment, so the page contents stay stable.
            return DBTools.QueryPaged<VtOrdersModel>("select * from VtOrders where DistributorCode = @DistributorCode", new { model.DistributorCode }, "CreateDate desc, OrdersCode desc", pagedIndex, pagedSize);
        }
    

        /// <summary>
        /// 改订单的操作状态
        /// </summary>
        public int UpdateOperateState(string code, int state)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtOrders set OperateState = @state where OrdersCode = @code", new { code, state });
        }

        /// <summary>
        /// 改订单的结算总额（退款通过后为所收手续费）
        /// </summary>
        public int SetTotalAccounts(string code, decimal totalAccounts)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtOrders set TotalAccounts = @totalAccounts where OrdersCode = @code", new { code, totalAccounts });
        }

        public VtOrdersModel GetOrdersModelListByOrder(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtOrdersModel>("select * from VtOrders where OrdersCode = @code", new { code });
        }

        public VtOrdersModel GetOrdersByCode(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtOrdersModel>("select * from VtOrders where OrdersCode = @code", new { code });
        }

        /// <summary>
        /// 收款后最晚付款时间记为收款时
        /// </summary>
        public int UpdateFinalPayTime(string code)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtOrders set FinalPayTime = now() where OrdersCode = @code", new { code });
        }

        /// <summary>
        /// 记下实收总额与付款状态
        /// </summary>
        public int UpdateOrderTotalPaid(string code, decimal totalPaid, int payState)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtOrders set TotalPaid = @totalPaid, PayState = @payState where OrdersCode = @code", new { code, totalPaid, payState });
        }

        /// <summary>
        /// 记下订单的供应商扣减（返还）款
        /// </summary>
        public int UpdateTotalPocket(VtOrdersModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtOrders set TotalPocket = @TotalPocket where OrdersCode = @OrdersCode", new { model.TotalPocket, model.OrdersCode });
        }
    }
}
