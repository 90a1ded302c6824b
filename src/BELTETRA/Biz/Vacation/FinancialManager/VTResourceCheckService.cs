using BELTETRA.Core;
using Dapper;

namespace BELTETRA.Biz.Vacation.FinancialManager
{
    /// <summary>
    /// 订单资源审核
    /// </summary>
    public class VTResourceCheckService
    {
        /// <summary>
        /// 订单的资源审核记为已处理
        /// </summary>
        public int UpdateByOrderCode(string code)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtResourceCheck set CheckState = 1, CheckDate = now() where OrdersCode = @code", new { code });
        }
    }
}
