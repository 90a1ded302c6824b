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
            return DBTools.QueryPaged<VtOrdersModel>("select * from VtOrders where DistributorCode = @DistributorCode", new { model.DistributorCode }, "CreateDate desc, OrdersCode desc", pagedIndex, pagedSize);
        }

        public VtOrdersModel GetOrdersModelListByOrder(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtOrdersModel>("select * from VtOrders where OrdersCode = @code", new { code });
        }
    }
}
