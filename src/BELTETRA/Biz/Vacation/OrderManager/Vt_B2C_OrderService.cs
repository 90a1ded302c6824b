using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.OrderManager
{
    /// <summary>
    /// B2C 跟单：待处理、我处理的、已完成的订单与综合查询
    /// </summary>
    public class Vt_B2C_OrderService : VTOrdersService
    {
        /// <summary>
        /// 跟单可领用的状态：新订单、跟单放弃、资源操作完毕、资源拒绝
        /// </summary>
        private static readonly int[] ProcessingStates = { (int)OperateState.新订单, (int)OperateState.跟单放弃, (int)OperateState.资源操作完毕, (int)OperateState.资源拒绝 };
        private static readonly int[] DirectSources = { (int)OrderSource.线路, (int)OrderSource.自由行 };

        public VtOrdersModel GetOrdersByCode(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtOrdersModel>("select * from VtOrders where OrdersCode = @code", new { code });
        }

        /// <summary>
        /// 待处理：直客订单（线路、自由行）中跟单可领用的，新的在前
        /// </summary>
        public PagedList<VtOrdersModel> GetProcessingOrdersList(int pagedIndex, int pagedSize)
        {
            return DBTools.QueryPaged<VtOrdersModel>("select * from VtOrders where OrderSource in @DirectSources and OperateState in @ProcessingStates",
                new { DirectSources, ProcessingStates }, "CreateDate desc, OrdersId desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 我处理的：此员工正在领用的订单
        /// </summary>
        public PagedList<VtOrdersModel> GetDisposalOrdersList(int pagedIndex, int pagedSize, Guid employeeId)
        {
            return DBTools.QueryPaged<VtOrdersModel>("select o.* from VtOrders o where o.OrderSource in @DirectSources and exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetEmployee = @employeeId and g.OrdersGetState = @Current)",
                new { DirectSources, employeeId, Current = (int)OrderGetState.正常订单 }, "o.CreateDate desc, o.OrdersId desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 已完成：此员工领用过、已外呼确认（或之后的状态）且不在领用中的订单
        /// </summary>
        public PagedList<VtOrdersModel> GetCompleteOrdersList(int pagedIndex, int pagedSize, Guid employeeId)
        {
            return DBTools.QueryPaged<VtOrdersModel>("select o.* from VtOrders o where o.OrderSource in @DirectSources and o.OperateState not in @Open"
                + " and exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetEmployee = @employeeId)"
                + " and not exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetState = @Current)",
                new { DirectSources, employeeId, Current = (int)OrderGetState.正常订单, Open = ProcessingStates.Concat(new[] { (int)OperateState.跟单领用 }).ToArray() },
                "o.CreateDate desc, o.OrdersId desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 综合查询：编号、联系人、手机、团号为包含，状态类为相等；0 或空为不限；订单来源不限时取 sources 中的
        /// </summary>
        public List<VtOrdersModel> QueryList(Parameter[] par, int[] sources, VtOrdersModel model)
        {
            var sql = "select * from VtOrders where 1 = 1";
            var args = new DynamicParameters();
            var like = new[] { "OrdersCode", "LinkManName", "LinkManMobile", "TeamNum" };
            var equal = new[] { "OrderState", "PayState", "PayType", "OrderSource", "OperateState" };
            var hasSource = false;
            foreach (var p in par)
            {
                var value = (p.DefaultValue ?? string.Empty).Trim();
                if (value.Length == 0 || (equal.Contains(p.Name) && value == "0")) continue;
                if (like.Contains(p.Name))
                {
                    sql += " and " + p.Name + " like concat('%', @" + p.Name + ", '%')";
                    args.Add(p.Name, value);
                }
                else if (equal.Contains(p.Name))
                {
                    sql += " and " + p.Name + " = @" + p.Name;
                    args.Add(p.Name, Convert.ToInt32(value));
                    if (p.Name == "OrderSource") hasSource = true;
                }
            }
            if (!hasSource && sources != null && sources.Length > 0)
            {
                sql += " and OrderSource in @sources";
                args.Add("sources", sources);
            }
            using (var db = DBTools.Open())
                return db.Query<VtOrdersModel>(sql + " order by CreateDate desc, OrdersId desc", args).ToList();
        }

        /// <summary>
        /// OP 待处理：有待审核退款申请、未被 OP 领用的订单
        /// </summary>
        public PagedList<VtOrdersModel> GetProcessingOPOrdersList(int pagedIndex, int pagedSize)
        {
            return DBTools.QueryPaged<VtOrdersModel>("select o.* from VtOrders o where o.OperateState <> @Claimed and exists (select 1 from VtRequestRefund r where r.OrdersCode = o.OrdersCode and r.PayoutState = 0)",
                new { Claimed = (int)OperateState.OP领用 }, "o.CreateDate desc, o.OrdersId desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// OP 我处理的：此员工正在领用的有退款申请的订单
        /// </summary>
        public PagedList<VtOrdersModel> GetDisposalOPOrdersList(int pagedIndex, int pagedSize, Guid employeeId)
        {
            return DBTools.QueryPaged<VtOrdersModel>("select o.* from VtOrders o where exists (select 1 from VtRequestRefund r where r.OrdersCode = o.OrdersCode)"
                + " and exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetEmployee = @employeeId and g.OrdersGetState = @Current)",
                new { employeeId, Current = (int)OrderGetState.正常订单 }, "o.CreateDate desc, o.OrdersId desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// OP 已完成：此员工领用过、退款申请已审核的订单
        /// </summary>
        public PagedList<VtOrdersModel> GetCompleteOPOrdersList(int pagedIndex, int pagedSize, Guid employeeId)
        {
            return DBTools.QueryPaged<VtOrdersModel>("select o.* from VtOrders o where exists (select 1 from VtRequestRefund r where r.OrdersCode = o.OrdersCode and r.PayoutState in (1, 2))"
                + " and exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetEmployee = @employeeId)"
                + " and not exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetState = @Current)",
                new { employeeId, Current = (int)OrderGetState.正常订单 }, "o.CreateDate desc, o.OrdersId desc", pagedIndex, pagedSize);
        }
    }
}
