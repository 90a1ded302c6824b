using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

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
            return DBTools.QueryPaged<VtOrdersModel>("select * from VtOrders where DistributorCode = @DistributorCode", new { model.DistributorCode }, "CreateDate desc, OrdersCode desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 退款通过后订单结算总价改为所收的手续费
        /// </summary>
        public int SetTotalAccounts(string code, decimal procedureFee)
        {
            using (var db = DBTools.Open())
                return Dapper.SqlMapper.Execute(db, "update VtOrders set TotalAccounts = @procedureFee where OrdersCode = @code", new { code, procedureFee });
        }
    }
}
