using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.FinancialManager
{
    /// <summary>
    /// 订单收退款
    /// </summary>
    public class VTProceedsRefundService
    {
        /// <summary>
        /// 订单某费用类型的增值订单明细
        /// </summary>
        public List<VtAdditionOrderDetailModel> GetAdditionOrderDetail(string code, int expenditureType)
        {
            using (var db = DBTools.Open())
                return db.Query<VtAdditionOrderDetailModel>("select * from VtAdditionOrderDetail where OrdersCode = @code and ExpenditureType = @expenditureType order by Id", new { code, expenditureType }).ToList();
        }
    }
}
