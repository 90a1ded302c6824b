
namespace BELTETRA.Biz.Vacation.FinancialManager
{
    /// <summary>
    /// 订单资源审核
    /// </summary>
    public class VTResourceCheckService
    {
        /// <summary>
        /// 订单取消：其资源核对记录作废
        /// </summary>
        public int UpdateByOrderCode(string code)
        {
            using (var db = BELTETRA.Core.DBTools.Open())
                return Dapper.SqlMapper.Execute(db, "update VtResourceCheck set IsCancel = 1 where OrdersCode = @code", new { code });
        }
    }
}
