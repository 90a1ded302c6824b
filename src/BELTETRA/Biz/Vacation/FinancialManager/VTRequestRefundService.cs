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
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtRequestRefundModel>("select * from VtRequestRefund where OrdersCode = @code order by Id desc limit 1", new { code }) ?? new VtRequestRefundModel();
        }
    

        /// <summary>
        /// 退款申请的审核结果：1 通过 2 不通过
        /// </summary>
        public int UpdatePayoutState(VtRequestRefundModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtRequestRefund set PayoutState = @PayoutState where Id = @Id", new { model.PayoutState, model.Id });
        }
    }
}
