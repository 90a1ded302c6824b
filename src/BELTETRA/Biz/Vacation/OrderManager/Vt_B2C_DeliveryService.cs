/*
 * Pages B2C order-detail rows from VtOrdersDetail, turning an array of named web-control
 * parameters into optional SQL filters.
 */
using System.Linq;
using System.Web.UI.WebControls;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.Biz.Vacation.OrderManager
{
    /// <summary>
    /// B2C 订单明细查询（产品价格与订单需求）
    /// </summary>
    public class Vt_B2C_DeliveryService
    {
        /// <summary>
        /// 按参数（OrdersCode、IsAvlid、OrderDetailLevel，值为空时不限）分页查询订单明细
        /// </summary>
        public PagedList<VtOrdersDetailModel> B2C_DetailQuery(Parameter[] par, int pagedIndex, int pagedSize)
        {
            // Parameter names become dictionary keys, so two parameters with the same Name make
            // ToDictionary throw. Empty values become null, and the SQL reads null as no filter.
            var value = par.ToDictionary(p => p.Name, p => string.IsNullOrEmpty(p.DefaultValue) ? null : p.DefaultValue);
            string code, isAvlid, level;
            value.TryGetValue("OrdersCode", out code);
            value.TryGetValue("IsAvlid", out isAvlid);
            value.TryGetValue("OrderDetailLevel", out level);
            // Each condition has the form (@x is null or column = @x), so a missing or empty
            // parameter drops that filter. Pages are ordered by DetailId.
            return DBTools.QueryPaged<VtOrdersDetailModel>("select * from VtOrdersDetail where (@code is null or OrdersCode = @code) and (@isAvlid is null or IsAvlid = @isAvlid) and (@level is null or OrderDetailLevel = @level)",
                new { code, isAvlid, level }, "DetailId", pagedIndex, pagedSize);
        }
    }
}
