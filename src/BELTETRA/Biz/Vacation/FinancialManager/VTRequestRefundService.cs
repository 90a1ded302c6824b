/*
 * Stores and reads refund requests for an order. A request is inserted as pending with PayoutState
 * 0 and the server clock, and later has its PayoutState set by Id. Readers pick the newest request
 * of an order by Id.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.FinancialManager
{
    /// <summary>
    /// 订单退款申请
    /// </summary>
    public class VTRequestRefundService
    {
        /// <summary>
        /// 订单最近的退款申请；没有时为空申请
        /// </summary>
        public VtRequestRefundModel GetModel(string code)
        {
            // The highest Id wins when an order has several requests. With none, an empty model is
            // returned, so callers never receive null.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtRequestRefundModel>("select * from VtRequestRefund where OrdersCode = @code order by Id desc limit 1", new { code }) ?? new VtRequestRefundModel();
        }

        public bool IsExist(string code)
        {
            // Counts requests in any PayoutState, so a rejected request still counts as existing.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from VtRequestRefund where OrdersCode = @code", new { code }) > 0;
        }

        /// <summary>
        /// 新的退款申请，待审核（PayoutState 0）
        /// </summary>
        public int Insert(VtRequestRefundModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("insert into VtRequestRefund (OrdersCode, RefundType, RefundMoney, ProcedureFee, Reason, PayoutState, CreateDate) values (@OrdersCode, @RefundType, @RefundMoney, @ProcedureFee, @Reason, 0, now())", model);
        }

        /// <summary>
        /// 审核结果：PayoutState 1 通过 2 不通过
        /// </summary>
        public int UpdatePayoutState(VtRequestRefundModel model)
        {
            // Only PayoutState changes and the other columns keep their inserted values. Returns
            // the affected row count, which is 0 for an unknown Id.
            using (var db = DBTools.Open())
                return db.Execute("update VtRequestRefund set PayoutState = @PayoutState where Id = @Id", model);
        }
    }
}
