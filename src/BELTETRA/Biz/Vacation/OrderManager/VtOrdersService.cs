/*
 * Builds the paged order lists for the follow-up, resource, agent-signing and shop-signing desks
 * from VtOrders, always filtered by OrderSource. Four private helpers do the querying. ByStates
 * lists an open pool by OperateState, Held lists orders the employee currently claims in
 * VtOrdersGet, Done lists orders the employee once worked that nobody holds now, and Query applies
 * search fields. Public methods differ only in the source set, state list and page size they pass,
 * and every list is sorted by NewestFirst.
 */
using System;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.OrderManager
{
    /// <summary>
    /// 散拼订单主表
    /// </summary>
    public class VtOrdersService
    {
        /// <summary>同业订单、门店订单的订单来源</summary>
        private const int B2BSource = 3, ShopSource = 4;
        /// <summary>
        /// These arrays feed the in-lists. AgentSources holds both sources, so resource-desk lists
        /// show agent and shop orders together.
        /// </summary>
        private static readonly int[] B2BSources = { B2BSource }, ShopSources = { ShopSource }, AgentSources = { B2BSource, ShopSource };

        /// <summary>同业跟单可领用的操作状态：新订单、跟单放弃、资源操作完毕、资源拒绝、成团与签到放弃</summary>
        private static readonly int[] UntreatedStates = { 101, 202, 503, 504, 403, 405 };

        /// <summary>
        /// OrdersId breaks ties in CreateDate so rows keep a fixed order from page to page.
        /// </summary>
        private const string NewestFirst = "o.CreateDate desc, o.OrdersId desc";

        private static PagedList<VtOrdersModel> ByStates(int[] sources, int[] states, int pagedIndex, int pagedSize)
        {
            // There is no employee filter: these are the open pools any employee can see.
            return DBTools.QueryPaged<VtOrdersModel>("select o.* from VtOrders o where o.OrderSource in @sources and o.OperateState in @states",
                new { sources, states }, NewestFirst, pagedIndex, pagedSize);
        }

        /// <summary>各台领用的操作状态，与各台处理完毕时记下的操作状态</summary>
        private static readonly int[] B2BHeld = { 201, 404 }, B2BDone = { 201, 404, 203 };
        /// <summary>
        /// Each Done array is its Held array plus extra states. A claim row released without a new
        /// operate state keeps a Held state, so Done still finds it.
        /// </summary>
        private static readonly int[] ResourceHeld = { 501, 412, 409, 604, 512, 505, 507, 513 }, ResourceDone = { 501, 412, 409, 604, 512, 505, 507, 513, 509, 510 };
        private static readonly int[] SignHeld = { 401, 404, 206 }, SignDone = { 401, 404, 206, 100, 403 };
        private static readonly int[] ShopHeld = { 601, 604, 607 }, ShopDone = { 601, 604, 607, 100, 603 };

        /// <summary>
        /// 此员工正以本台的操作状态领用的订单
        /// </summary>
        private static PagedList<VtOrdersModel> Held(int[] sources, int[] states, Guid employeeId, int pagedIndex, int pagedSize)
        {
            // exists lists each order once, even when the employee has several matching claim
            // rows. A claim counts only in the current get state and at one of the desk's operate
            // states.
            return DBTools.QueryPaged<VtOrdersModel>("select o.* from VtOrders o where o.OrderSource in @sources and exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetEmployee = @employeeId and g.OrdersGetState = @Current and g.OperatState in @states)",
                new { sources, states, employeeId, Current = (int)OrderGetState.正常订单 }, NewestFirst, pagedIndex, pagedSize);
        }

        /// <summary>
        /// 此员工在本台处理过、现在没人领用的订单
        /// </summary>
        private static PagedList<VtOrdersModel> Done(int[] sources, int[] states, Guid employeeId, int pagedIndex, int pagedSize)
        {
            // An order appears only while nobody holds it; if another employee claims it, it
            // leaves this list until released. The employee's own matching row may be in any get
            // state.
            return DBTools.QueryPaged<VtOrdersModel>("select o.* from VtOrders o where o.OrderSource in @sources"
                + " and exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetEmployee = @employeeId and g.OperatState in @states)"
                + " and not exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetState = @Current)",
                new { sources, states, employeeId, Current = (int)OrderGetState.正常订单 }, NewestFirst, pagedIndex, pagedSize);
        }

        /// <summary>
        /// 查询：编号、联系人、客户、团号为包含，订单状态、操作状态、付款状态、付款方式为相等（0 不限）；下单、出团、最晚付款日期起止（空为不限）
        /// </summary>
        private static PagedList<VtOrdersModel> Query(int[] sources, VtOrdersModel model, int pagedIndex, int pagedSize)
        {
            // A null model adds no filter beyond the source set.
            model = model ?? new VtOrdersModel();
            var sql = "select o.* from VtOrders o where o.OrderSource in @sources";
            var args = new DynamicParameters();
            args.Add("sources", sources);
            // Column names come only from these fixed pairs; search values are bound as
            // parameters.
            var like = new[] { Tuple.Create("OrdersCode", model.OrdersCode), Tuple.Create("LinkManName", model.LinkManName), Tuple.Create("DistributorsName", model.DistributorsName), Tuple.Create("TeamNum", model.TeamNum) };
            foreach (var p in like)
                if (!string.IsNullOrWhiteSpace(p.Item2))
                {
                    // Blank values add no clause; other values are trimmed and matched as
                    // substrings.
                    sql += " and o." + p.Item1 + " like concat('%', @" + p.Item1 + ", '%')";
                    args.Add(p.Item1, p.Item2.Trim());
                }
            var equal = new[] { Tuple.Create("OrderState", model.OrderState), Tuple.Create("OperateState", model.OperateState), Tuple.Create("PayState", model.PayState), Tuple.Create("PayType", model.PayType) };
            foreach (var p in equal)
                if (p.Item2 != 0)
                {
                    // A value of 0 adds no clause for that field.
                    sql += " and o." + p.Item1 + " = @" + p.Item1;
                    args.Add(p.Item1, p.Item2);
                }
            // The pairs map CreateDate1 and 2 to CreateDate, 3 and 4 to LeaveDate, and 5 and 6 to
            // FinalPayTime.
            var dates = new[] { Tuple.Create("CreateDate", model.CreateDate1, model.CreateDate2), Tuple.Create("LeaveDate", model.CreateDate3, model.CreateDate4), Tuple.Create("FinalPayTime", model.CreateDate5, model.CreateDate6) };
            foreach (var d in dates)
            {
                DateTime from, to;
                // Text that does not parse as a date in the current culture adds no clause. The
                // start bound is moved to midnight and is inclusive.
                if (DateTime.TryParse(d.Item2, out from)) { sql += " and o." + d.Item1 + " >= @" + d.Item1 + "From"; args.Add(d.Item1 + "From", from.Date); }
                // The end bound is exclusive at midnight after the given day, so any time on the
                // end day itself still matches. Only the date part of either bound is used.
                if (DateTime.TryParse(d.Item3, out to)) { sql += " and o." + d.Item1 + " < @" + d.Item1 + "To"; args.Add(d.Item1 + "To", to.Date.AddDays(1)); }
            }
            return DBTools.QueryPaged<VtOrdersModel>(sql, args, NewestFirst, pagedIndex, pagedSize);
        }

        #region 同业跟单
        /// <summary>
        /// 未受理：同业订单中跟单可领用的
        /// </summary>
        public PagedList<VtOrdersModel> UntreatedOrderList(int pagedIndex, int pagedSize)
        {
            // Some states here also open other pools: 503 is in QueryTeamOrders and 403 in
            // GetMerchandiserAffirmOrders, so one agent order can be listed in more than one pool.
            return ByStates(B2BSources, UntreatedStates, pagedIndex, pagedSize);
        }

        /// <summary>
        /// 处理中：此员工正在领用的同业订单
        /// </summary>
        public PagedList<VtOrdersModel> ProcessingOrdersList(Guid employeeId, int pagedIndex)
        {
            // Page size is fixed at 10; the methods with a pagedSize parameter let the caller
            // choose.
            return Held(B2BSources, B2BHeld, employeeId, pagedIndex, 10);
        }

        /// <summary>
        /// 已完成：此员工处理过、已不在领用中的同业订单
        /// </summary>
        public PagedList<VtOrdersModel> ProcessOkOrdersList(Guid employeeId, int pagedIndex)
        {
            return Done(B2BSources, B2BDone, employeeId, pagedIndex, 10);
        }

        public PagedList<VtOrdersModel> QueryB2BOrderList(VtOrdersModel model, int pagedIndex, int pagedSize)
        {
            return Query(B2BSources, model, pagedIndex, pagedSize);
        }
        #endregion

        #region 同业资源
        /// <summary>
        /// 待确认：跟单确认后待资源确认或待做成团通知书的同业、门店订单
        /// </summary>
        public PagedList<VtOrdersModel> GetToBeConfirmOrders(int pagedIndex, int pagedSize)
        {
            // Uses AgentSources, so shop orders are listed beside agent orders, as in the three
            // resource pools below.
            return ByStates(AgentSources, new[] { 203, 413, 502 }, pagedIndex, pagedSize);
        }

        /// <summary>
        /// 出团确认书：签单确认后待做出团通知书的
        /// </summary>
        public PagedList<VtOrdersModel> GetMerchandiserAffirmOrders(int pagedIndex, int pagedSize)
        {
            return ByStates(AgentSources, new[] { 403, 410, 603 }, pagedIndex, pagedSize);
        }

        /// <summary>
        /// 出团通知：待资源审核的
        /// </summary>
        public PagedList<VtOrdersModel> GetToBeOutTeamOrders(int pagedIndex, int pagedSize)
        {
            return ByStates(AgentSources, new[] { 406, 506, 606 }, pagedIndex, pagedSize);
        }

        /// <summary>
        /// 待处理：取消、退款待位置分配或清位的
        /// </summary>
        public PagedList<VtOrdersModel> GetToSettlementOrders(int pagedIndex, int pagedSize)
        {
            return ByStates(AgentSources, new[] { 204, 105, 508, 514 }, pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> GetOrdersByEmployeeId(Guid employeeId, int pagedIndex)
        {
            // Resource-desk claims across agent and shop orders, 10 per page.
            return Held(AgentSources, ResourceHeld, employeeId, pagedIndex, 10);
        }

        public PagedList<VtOrdersModel> GetProcessedOrders(Guid employeeId, int pagedIndex)
        {
            return Done(AgentSources, ResourceDone, employeeId, pagedIndex, 10);
        }

        public PagedList<VtOrdersModel> QueryResourceOrders(VtOrdersModel model, int pagedIndex)
        {
            // Search over agent and shop orders, 10 per page.
            return Query(AgentSources, model, pagedIndex, 10);
        }
        #endregion

        #region 同业签单
        /// <summary>
        /// 成团（已签未签单）：退回团内签单、签单放弃、资源确认存在的待签单（领用为 401），OP 完毕、退款审核完毕、特殊放弃的待处理（领用为 206）
        /// </summary>
        public PagedList<VtOrdersModel> QueryTeamOrders(int pagedIndex, int pagedSize)
        {
            // ShopQueryTeamOrders uses 407, 503, 703 and 509 too; the source set keeps the two
            // lists apart.
            return ByStates(B2BSources, new[] { 407, 402, 503, 703, 207, 509 }, pagedIndex, pagedSize);
        }

        /// <summary>
        /// 出团未达（团外待复签）：退回团外签单、复签放弃的同业订单（领用为 404）
        /// </summary>
        public PagedList<VtOrdersModel> QueryOutTeamOrders(int pagedIndex, int pagedSize)
        {
            return ByStates(B2BSources, new[] { 408, 405 }, pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> QueryMyGetOrder(Guid employeeId, int pagedIndex, int pagedSize)
        {
            // SignHeld shares 404 with B2BHeld, so an agent order claimed at 404 shows in both
            // this employee's follow-up and signing lists.
            return Held(B2BSources, SignHeld, employeeId, pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> QueryMyDisposeOrders(Guid employeeId, int pagedIndex, int pagedSize)
        {
            return Done(B2BSources, SignDone, employeeId, pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> QueryAllOrdes(VtOrdersModel model, int pagedIndex, int pagedSize)
        {
            return Query(B2BSources, model, pagedIndex, pagedSize);
        }
        #endregion

        #region 门店签单
        /// <summary>
        /// 待签单：退回团内签单、门店签单放弃、资源确认存在的（领用为 601），OP 完毕、退款审核完毕与其放弃的（领用为 607）
        /// </summary>
        public PagedList<VtOrdersModel> ShopQueryTeamOrders(int pagedIndex, int pagedSize)
        {
            return ByStates(ShopSources, new[] { 407, 602, 503, 703, 608, 509 }, pagedIndex, pagedSize);
        }

        /// <summary>
        /// 待复签：退回团外签单、门店复签放弃的（领用为 604）
        /// </summary>
        public PagedList<VtOrdersModel> ShopQueryOutTeamOrders(int pagedIndex, int pagedSize)
        {
            return ByStates(ShopSources, new[] { 408, 605 }, pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> ShopQueryMyGetOrder(Guid employeeId, int pagedIndex, int pagedSize)
        {
            // ShopHeld shares 604 with ResourceHeld, so a shop order claimed at 604 also appears
            // in the employee's resource-desk list.
            return Held(ShopSources, ShopHeld, employeeId, pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> ShopQueryMyDisposeOrders(Guid employeeId, int pagedIndex, int pagedSize)
        {
            return Done(ShopSources, ShopDone, employeeId, pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> ShopQueryAllOrdes(VtOrdersModel model, int pagedIndex, int pagedSize)
        {
            return Query(ShopSources, model, pagedIndex, pagedSize);
        }
        #endregion

        public int UpdateOperateState(string code, int state)
        {
            // Delegates to VTOrdersService and returns its result. That is a separate class from
            // this one; the names differ in letter case.
            return new VTOrdersService().UpdateOperateState(code, state);
        }
    }
}
