/*
 * Read-only queries for supplier settlement: a paged list of orders that are not cancelled, and
 * resource check rows joined to their orders. Each method opens and disposes its own connection
 * through DBTools.
 */
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.Supplier
{
    /// <summary>
    /// 供应商结算：待结算订单与订单的资源审核
    /// </summary>
    public class SettlementService
    {
        /// <summary>
        /// 待结算订单（未取消），按订单号、产品名称（包含）、团号查询
        /// </summary>
        public PagedList<VtOrdersModel> QueryOrder(VtOrdersModel model, int pagedIndex, int pagedSize)
        {
            // A null model becomes an empty one, so reading its properties for the parameters
            // below cannot throw.
            model = model ?? new VtOrdersModel();
            // Orders are sorted by departure date, then order code; the cancelled state is passed
            // as an int parameter and is not written into the SQL.
            return DBTools.QueryPaged<VtOrdersModel>(
                "select * from VtOrders where OrderState <> @Cancel and (@OrdersCode is null or OrdersCode = @OrdersCode) and (@ProduceName is null or ProduceName like concat('%', @ProduceName, '%')) and (@TeamNum is null or TeamNum = @TeamNum)",
                new { Cancel = (int)OrderState.订单取消, model.OrdersCode, model.ProduceName, model.TeamNum }, "LeaveDate, OrdersCode", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 订单与其资源审核（每项资源一行）
        /// </summary>
        public List<VtOrdersModel> GetQuery()
        {
            using (var db = DBTools.Open())
                return db.Query<VtOrdersModel>("select o.*, c.ResourceCheckCode, c.ResourcesCode, c.ResourcesName, c.SupplierCode, c.SupplierName, c.TotalPayable, c.IsGetMoney, coalesce(r.Exchange_rate, 1) as Exchange_rate from VtResourceCheck c join VtOrders o on o.OrdersCode = c.OrdersCode left join HotResources r on r.ResourcesCode = c.ResourcesCode order by c.ResourceCheckCode").ToList();
        }

        /// <summary>
        /// 订单某一资源的固定成本审核
        /// </summary>
        public List<VtResourceCheckModel> GetTeamResourceFixList(string orderCode, string resourceCode, string dictPath)
        {
            using (var db = DBTools.Open())
                return db.Query<VtResourceCheckModel>("select * from VtResourceCheck where OrdersCode = @orderCode and ResourcesCode = @resourceCode and IsFixed = 1 order by ResourceCheckCode", new { orderCode, resourceCode }).ToList();
        }
    }
}
