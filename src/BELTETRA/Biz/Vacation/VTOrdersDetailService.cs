/*
 * Queries and small updates on VtOrdersDetail, the detail lines of each order, sometimes joined to
 * VtOrders to filter by team. Several reads alias Amount as TotalAccounts and DetailId as
 * OrderDetailCode, so the results fill the model fields with those names. Team-level reads leave
 * out orders whose OrderState is 3 and detail lines whose IsAvlid is not 1.
 */
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 订单产品明细
    /// </summary>
    public class VTOrdersDetailService
    {
        /// <summary>
        /// 订单的产品明细（级别 1 的第一行）
        /// </summary>
        public VtOrdersDetailModel GetVtOrdersDetailByOrderCode(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtOrdersDetailModel>("select * from VtOrdersDetail where OrdersCode = @code and OrderDetailLevel = 1 order by DetailId limit 1", new { code }) ?? new VtOrdersDetailModel { OrdersCode = code };
        }

        /// <summary>
        /// 订单的保险明细（不开发票）
        /// </summary>
        public IList<VtOrdersDetailModel> GetInsuranceOrderDetail(string code)
        {
            using (var db = DBTools.Open())
                return db.Query<VtOrdersDetailModel>("select *, Amount as TotalAccounts from VtOrdersDetail where OrdersCode = @code and PriceName = '保险' and IsAvlid = 1", new { code }).ToList();
        }

        /// <summary>
        /// 订单的全部明细
        /// </summary>
        public IList<VtOrdersDetailModel> GetVtOrdersDetailList(string code)
        {
            using (var db = DBTools.Open())
                return db.Query<VtOrdersDetailModel>("select *, Amount as TotalAccounts, cast(DetailId as char) as OrderDetailCode from VtOrdersDetail where OrdersCode = @code order by DetailId", new { code }).ToList();
        }

        /// <summary>
        /// 团的有效订单某一级别（1 产品价格 2 订单需求）的有效明细
        /// </summary>
        public IList<VtOrdersDetailModel> GetTeamOrderDetail(string teamCode, int type)
        {
            using (var db = DBTools.Open())
                return db.Query<VtOrdersDetailModel>("select d.*, d.Amount as TotalAccounts, cast(d.DetailId as char) as OrderDetailCode, o.ProduceName, o.LinkManName, o.LeaveDate, o.OrderState from VtOrdersDetail d join VtOrders o on o.OrdersCode = d.OrdersCode where o.TeamNum = @teamCode and o.OrderState <> 3 and d.OrderDetailLevel = @type and d.IsAvlid = 1 order by d.OrdersCode, d.DetailId", new { teamCode, type }).ToList();
        }

        /// <summary>
        /// 团的有效订单里某一价格名称（如小费）的金额合计
        /// </summary>
        public decimal? GetTeamOrderDetailByTeam(string teamCode, string priceName)
        {
            using (var db = DBTools.Open())
                return db.ExecuteScalar<decimal?>("select sum(d.Amount) from VtOrdersDetail d join VtOrders o on o.OrdersCode = d.OrdersCode where o.TeamNum = @teamCode and o.OrderState <> 3 and d.PriceName = @priceName and d.IsAvlid = 1", new { teamCode, priceName });
        }

        public IList<VtOrdersDetailModel> GetListByOrdersCode(string code)
        {
            using (var db = DBTools.Open())
                return db.Query<VtOrdersDetailModel>("select * from VtOrdersDetail where OrdersCode = @code order by DetailId", new { code }).ToList();
        }

        /// <summary>
        /// 明细编号未记下的明细以 DetailId 为编号（同订单结算）
        /// </summary>
        public VtOrdersDetailModel GetVtOrdersDetailByOrderDetailCode(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtOrdersDetailModel>("select * from VtOrdersDetail where coalesce(OrderDetailCode, cast(DetailId as char)) = @code", new { code });
        }

        /// <summary>
        /// 记下明细的供应商扣减（返还）款
        /// </summary>
        public int UpdateTotalPocket(VtOrdersDetailModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtOrdersDetail set TotalPocket = @TotalPocket where DetailId = @DetailId", new { model.TotalPocket, model.DetailId });
        }
    }
}
