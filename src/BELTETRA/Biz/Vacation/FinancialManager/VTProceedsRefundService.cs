using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.FinancialManager
{
    /// <summary>
    /// 订单收退款（增值订单）
    /// </summary>
    public class VTProceedsRefundService
    {
        /// <summary>
        /// 订单某一费用类型（ModifyOrderExpenditureType）的增值订单收退款
        /// </summary>
        public List<VtProceedsRefundModel> GetAdditionOrderDetail(string code, int expenditureType)
        {
            using (var db = DBTools.Open())
                return db.Query<VtProceedsRefundModel>("select * from VtProceedsRefund where OrdersCode = @code and ExpenditureType = @expenditureType order by Id", new { code, expenditureType }).ToList();
        }
    }
}
