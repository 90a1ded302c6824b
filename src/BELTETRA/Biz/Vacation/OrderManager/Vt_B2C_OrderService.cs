/*
 * Builds the work queues of the order-following, OP, resource, sign and key-account desks as paged
 * VtOrders queries, newest first by CreateDate and then OrdersId. A queue is defined by order
 * sources, optional product types and operate states. Processing lists select open orders by
 * VtOrders.OperateState. Disposal lists select orders an employee currently holds through a
 * VtOrdersGet row in the current claim state. Complete lists select orders that employee once
 * handled but that nobody holds now. The private helpers StateOrders, ClaimedOrders and
 * HandledOrders implement these three shapes, and the static arrays supply the state sets.
 */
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
        /// <summary>
        /// Order sources treated as direct customers; the three order-following queues share this
        /// array.
        /// </summary>
        private static readonly int[] DirectSources = { (int)OrderSource.线路, (int)OrderSource.自由行 };

        /// <summary>
        /// Returns null when no order has this code.
        /// </summary>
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
            // Dapper expands each int array into an IN list. An order leaves this queue as soon as
            // its OperateState moves outside ProcessingStates.
            return DBTools.QueryPaged<VtOrdersModel>("select * from VtOrders where OrderSource in @DirectSources and OperateState in @ProcessingStates",
                new { DirectSources, ProcessingStates }, "CreateDate desc, OrdersId desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 我处理的：此员工正在领用的订单
        /// </summary>
        public PagedList<VtOrdersModel> GetDisposalOrdersList(int pagedIndex, int pagedSize, Guid employeeId)
        {
            // Only VtOrdersGet decides membership here, not OperateState: the order shows while
            // this employee has a claim row in the current state. Because exists is used, several
            // matching claim rows still list the order once.
            return DBTools.QueryPaged<VtOrdersModel>("select o.* from VtOrders o where o.OrderSource in @DirectSources and exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetEmployee = @employeeId and g.OrdersGetState = @Current)",
                new { DirectSources, employeeId, Current = (int)OrderGetState.正常订单 }, "o.CreateDate desc, o.OrdersId desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 已完成：此员工领用过、已外呼确认（或之后的状态）且不在领用中的订单
        /// </summary>
        public PagedList<VtOrdersModel> GetCompleteOrdersList(int pagedIndex, int pagedSize, Guid employeeId)
        {
            // Open is ProcessingStates plus the claimed state, so an order still waiting or in
            // hand never counts as complete. The employee must appear on at least one claim row in
            // any state, and no claim row by anyone may be current.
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
            // Starting with 1 = 1 lets every filter below be appended the same way with and.
            var sql = "select * from VtOrders where 1 = 1";
            var args = new DynamicParameters();
            var like = new[] { "OrdersCode", "LinkManName", "LinkManMobile", "TeamNum" };
            var equal = new[] { "OrderState", "PayState", "PayType", "OrderSource", "OperateState" };
            var hasSource = false;
            foreach (var p in par)
            {
                // A null value is treated as empty, and surrounding spaces are dropped before
                // matching.
                var value = (p.DefaultValue ?? string.Empty).Trim();
                // Example: OrderState '0' is skipped, while OrdersCode '0' still filters to codes
                // containing 0, because only the equality fields read 0 as no filter. Names found
                // in neither array are ignored.
                if (value.Length == 0 || (equal.Contains(p.Name) && value == "0")) continue;
                if (like.Contains(p.Name))
                {
                    // Only names from the two fixed arrays are ever written into the SQL text. The
                    // value goes through a parameter and may match anywhere in the column.
                    sql += " and " + p.Name + " like concat('%', @" + p.Name + ", '%')";
                    args.Add(p.Name, value);
                }
                else if (equal.Contains(p.Name))
                {
                    sql += " and " + p.Name + " = @" + p.Name;
                    // Convert.ToInt32 throws on a non-numeric value such as 'a', and the whole
                    // query fails.
                    args.Add(p.Name, Convert.ToInt32(value));
                    if (p.Name == "OrderSource") hasSource = true;
                }
            }
            // The sources fallback applies only when no explicit OrderSource filter was added;
            // with null or empty sources, orders of every source are returned. Example: par with
            // OrderSource 3 and sources {1, 2} returns only source 3.
            if (!hasSource && sources != null && sources.Length > 0)
            {
                sql += " and OrderSource in @sources";
                args.Add("sources", sources);
            }
            // Unlike the queues, this list is not paged and returns every match.
            using (var db = DBTools.Open())
                return db.Query<VtOrdersModel>(sql + " order by CreateDate desc, OrdersId desc", args).ToList();
        }

        /// <summary>
        /// OP 待处理：有待审核退款申请、未被 OP 领用的订单
        /// </summary>
        public PagedList<VtOrdersModel> GetProcessingOPOrdersList(int pagedIndex, int pagedSize)
        {
            // An order qualifies through any refund request at PayoutState 0, whatever its source,
            // unless its own OperateState is OP领用.
            return DBTools.QueryPaged<VtOrdersModel>("select o.* from VtOrders o where o.OperateState <> @Claimed and exists (select 1 from VtRequestRefund r where r.OrdersCode = o.OrdersCode and r.PayoutState = 0)",
                new { Claimed = (int)OperateState.OP领用 }, "o.CreateDate desc, o.OrdersId desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// OP 我处理的：此员工正在领用的有退款申请的订单
        /// </summary>
        public PagedList<VtOrdersModel> GetDisposalOPOrdersList(int pagedIndex, int pagedSize, Guid employeeId)
        {
            // Any refund request qualifies regardless of its PayoutState, and no source filter
            // applies. The current claim row alone decides whose list the order joins.
            return DBTools.QueryPaged<VtOrdersModel>("select o.* from VtOrders o where exists (select 1 from VtRequestRefund r where r.OrdersCode = o.OrdersCode)"
                + " and exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetEmployee = @employeeId and g.OrdersGetState = @Current)",
                new { employeeId, Current = (int)OrderGetState.正常订单 }, "o.CreateDate desc, o.OrdersId desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// OP 已完成：此员工以 OP 审核（OP完毕、OP放弃）了退款申请的订单
        /// </summary>
        public PagedList<VtOrdersModel> GetCompleteOPOrdersList(int pagedIndex, int pagedSize, Guid employeeId)
        {
            // Three conditions combine: a refund request at PayoutState 1 or 2, a claim row by
            // this employee with OperatState 702 or 703, and no current claim by anyone.
            return DBTools.QueryPaged<VtOrdersModel>("select o.* from VtOrders o where exists (select 1 from VtRequestRefund r where r.OrdersCode = o.OrdersCode and r.PayoutState in (1, 2))"
                + " and exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetEmployee = @employeeId and g.OperatState in (702, 703))"
                + " and not exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetState = @Current)",
                new { employeeId, Current = (int)OrderGetState.正常订单 }, "o.CreateDate desc, o.OrdersId desc", pagedIndex, pagedSize);
        }

        /// 资源台：直客与大客户的打包类产品（出境游、自由行、门票）
        private static readonly int[] ResourceSources = { (int)OrderSource.线路, (int)OrderSource.自由行, 5 };
        /// <summary>
        /// Product types used together with ResourceSources by the resource-desk and settlement
        /// queues; the sign and key-account queues pass no product types.
        /// </summary>
        private static readonly int[] ResourceProductTypes = { 2, 3, 4 };
        /// 资源可领用：新订单、资源放弃（资源领用）；已确认、取消、资源审核放弃（资源审核）；签单完毕、位置分配放弃、签单复核完毕（位置分配）
        private static readonly int[] ResourceOpenStates = { 101, 502, 106, 105, 506, 1004, 1005, 100, 508, 306 };
        /// <summary>
        /// For each desk, the GetStates arrays hold the claim-row OperatState values that count as
        /// holding an order, and the DoneStates arrays hold those that count as having handled it.
        /// HandledOrders also excludes orders whose own OperateState is still in GetStates.
        /// </summary>
        private static readonly int[] ResourceGetStates = { 501, 505, 507 };
        private static readonly int[] ResourceDoneStates = { 501, 503, 504, 505, 507, 509, 510, 511 };
        /// 签单可领用：外呼确认、签单放弃、大客户外呼确认（签单领用）；签单复核放弃（签单复核）；签单确认放弃、OP完毕、资源审核完毕（签单确认）
        private static readonly int[] SignOpenStates = { 104, 302, 1003, 305, 308, 703, 509 };
        private static readonly int[] SignGetStates = { 301, 304, 307 };
        private static readonly int[] SignDoneStates = { 100, 301, 303, 304, 307 };
        /// <summary>
        /// Key-account queues use this single source and never a product-type filter.
        /// </summary>
        private static readonly int[] BigcustomerSources = { 5 };
        private static readonly int[] BigcustomerOpenStates = { 101, 1002, 503, 504 };
        private static readonly int[] BigcustomerGetStates = { 1001 };
        private static readonly int[] BigcustomerDoneStates = { 1001, 1003 };

        /// <summary>
        /// Open resource-desk queue: ResourceSources orders of ResourceProductTypes whose
        /// OperateState is in ResourceOpenStates.
        /// </summary>
        public PagedList<VtOrdersModel> GetProcessingResourceOrdersList(int pagedIndex, int pagedSize)
        {
            return StateOrders(ResourceSources, ResourceProductTypes, ResourceOpenStates, "", pagedIndex, pagedSize);
        }

        /// 财务结款：资源审核完毕（退款通过）待结款的订单
        public PagedList<VtOrdersModel> GetSettlementOrdersList(int pagedIndex, int pagedSize)
        {
            // Uses the same sources and product types as the resource desk, with the single state
            // 资源审核完毕.
            return StateOrders(ResourceSources, ResourceProductTypes, new[] { (int)OperateState.资源审核完毕 }, "", pagedIndex, pagedSize);
        }

        /// 清位：已取消、位子未释放、未取消清位的订单
        public PagedList<VtOrdersModel> GetClearOrdersList(int pagedIndex, int pagedSize)
        {
            // states is null, so no OperateState list is applied. The appended clause, built from
            // enum values, keeps cancelled orders with IsClearBit 0 whose OperateState is not
            // CancelCurrentPoints.
            return StateOrders(ResourceSources, ResourceProductTypes, null, " and o.OrderState = " + (int)OrderState.Cancel + " and o.IsClearBit = 0 and o.OperateState <> " + (int)OperateState.CancelCurrentPoints, pagedIndex, pagedSize);
        }

        /// <summary>
        /// Resource-desk orders this employee currently holds through a claim row whose OperatState
        /// is in ResourceGetStates.
        /// </summary>
        public PagedList<VtOrdersModel> GetDisposalResourceOrdersList(int pagedIndex, int pagedSize, Guid employeeId)
        {
            return ClaimedOrders(ResourceSources, ResourceGetStates, employeeId, pagedIndex, pagedSize);
        }

        /// <summary>
        /// Resource-desk orders this employee handled with a ResourceDoneStates claim row, now
        /// unclaimed and outside ResourceGetStates.
        /// </summary>
        public PagedList<VtOrdersModel> GetCompleteResourceOrdersList(int pagedIndex, int pagedSize, Guid employeeId)
        {
            return HandledOrders(ResourceSources, ResourceDoneStates, ResourceGetStates, employeeId, pagedIndex, pagedSize);
        }

        /// <summary>
        /// The sign-desk queues reuse ResourceSources but pass no product types, so orders of every
        /// product type are listed.
        /// </summary>
        public PagedList<VtOrdersModel> GetProcessingSignOrdersList(int pagedIndex, int pagedSize)
        {
            return StateOrders(ResourceSources, null, SignOpenStates, "", pagedIndex, pagedSize);
        }

        /// 出团通知：待签单复核的订单
        public PagedList<VtOrdersModel> GetOutGroupSignOrdersList(int pagedIndex, int pagedSize)
        {
            // Uses no product-type filter and matches only the single state 出团通知单.
            return StateOrders(ResourceSources, null, new[] { (int)OperateState.出团通知单 }, "", pagedIndex, pagedSize);
        }

        /// <summary>
        /// Sign-desk orders this employee currently holds in one of SignGetStates.
        /// </summary>
        public PagedList<VtOrdersModel> GetDisposalSignOrdersList(int pagedIndex, int pagedSize, Guid employeeId)
        {
            return ClaimedOrders(ResourceSources, SignGetStates, employeeId, pagedIndex, pagedSize);
        }

        /// <summary>
        /// Sign-desk orders this employee handled in SignDoneStates, now unclaimed and outside
        /// SignGetStates.
        /// </summary>
        public PagedList<VtOrdersModel> GetCompleteSignOrdersList(int pagedIndex, int pagedSize, Guid employeeId)
        {
            return HandledOrders(ResourceSources, SignDoneStates, SignGetStates, employeeId, pagedIndex, pagedSize);
        }

        /// <summary>
        /// The key-account open, held and handled queues use BigcustomerSources with the matching
        /// Bigcustomer state arrays.
        /// </summary>
        public PagedList<VtOrdersModel> GetBigcustomerProcessingOrdersList(int pagedIndex, int pagedSize)
        {
            return StateOrders(BigcustomerSources, null, BigcustomerOpenStates, "", pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> GetBigcustomerDisposalOrdersList(int pagedIndex, int pagedSize, Guid employeeId)
        {
            return ClaimedOrders(BigcustomerSources, BigcustomerGetStates, employeeId, pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> GetBigcustomerCompleteOrdersList(int pagedIndex, int pagedSize, Guid employeeId)
        {
            return HandledOrders(BigcustomerSources, BigcustomerDoneStates, BigcustomerGetStates, employeeId, pagedIndex, pagedSize);
        }

        /// 某些来源（与产品类型）中处于某些操作状态的订单，新的在前
        private PagedList<VtOrdersModel> StateOrders(int[] sources, int[] productTypes, int[] states, string where, int pagedIndex, int pagedSize)
        {
            // A null productTypes or states removes that condition rather than matching nothing.
            // where is appended verbatim, so when not empty it must begin with ' and '. Dapper
            // still receives the null arrays, but no placeholder uses them.
            return DBTools.QueryPaged<VtOrdersModel>("select o.* from VtOrders o where o.OrderSource in @sources"
                + (productTypes == null ? "" : " and o.ProductType in @productTypes") + (states == null ? "" : " and o.OperateState in @states") + where,
                new { sources, productTypes, states }, "o.CreateDate desc, o.OrdersId desc", pagedIndex, pagedSize);
        }

        /// 此员工正以某些操作状态领用的订单
        private PagedList<VtOrdersModel> ClaimedOrders(int[] sources, int[] getStates, Guid employeeId, int pagedIndex, int pagedSize)
        {
            // All conditions must hold on the same claim row: this employee, the current claim
            // state and an OperatState in getStates. A claim by another employee or in another
            // state does not count.
            return DBTools.QueryPaged<VtOrdersModel>("select o.* from VtOrders o where o.OrderSource in @sources and exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetEmployee = @employeeId and g.OrdersGetState = @Current and g.OperatState in @getStates)",
                new { sources, getStates, employeeId, Current = (int)OrderGetState.正常订单 }, "o.CreateDate desc, o.OrdersId desc", pagedIndex, pagedSize);
        }

        /// 此员工以某些操作状态处理过、现无人领用的订单
        private PagedList<VtOrdersModel> HandledOrders(int[] sources, int[] doneStates, int[] getStates, Guid employeeId, int pagedIndex, int pagedSize)
        {
            // Example: an order this employee once moved with a claim row in doneStates, now at an
            // OperateState outside getStates and with no current claim by anyone, is listed. If
            // anyone claims it again, it drops out until released.
            return DBTools.QueryPaged<VtOrdersModel>("select o.* from VtOrders o where o.OrderSource in @sources and o.OperateState not in @getStates"
                + " and exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetEmployee = @employeeId and g.OperatState in @doneStates)"
                + " and not exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetState = @Current)",
                new { sources, doneStates, getStates, employeeId, Current = (int)OrderGetState.正常订单 }, "o.CreateDate desc, o.OrdersId desc", pagedIndex, pagedSize);
        }
    }
}
