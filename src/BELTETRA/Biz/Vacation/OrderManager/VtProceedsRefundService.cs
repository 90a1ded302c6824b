using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.OrderManager
{
    /// <summary>
    /// 订单收款与退款记录
    /// </summary>
    public class VtProceedsRefundService
    {
        public List<VtProceedsRefundModel> GetListByOrderCode(string code)
        {
            using (var db = DBTools.Open())
                return db.Query<VtProceedsRefundModel>("select * from VtProceedsRefund where OrdersCode = @code order by Id", new { code }).ToList();
        }
    

        /// <summary>
        /// 订单某一币种的收退款
        /// </summary>
        public List<VtProceedsRefundModel> GetListByOrderCode(string code, int currencyType)
        {
            using (var db = DBTools.Open())
                return db.Query<VtProceedsRefundModel>("select * from VtProceedsRefund where OrdersCode = @code and CurrencyType = @currencyType order by Id", new { code, currencyType }).ToList();
        }
    }
}
