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
    }
}
