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
        /// <summary>同业订单（OrderType 2）</summary>
        private const int B2B = 2;
        /// <summary>门店订单（OrderType 4）</summary>
        private const int Shop = 4;
        private const string Newest = "CreateDate desc, OrdersId desc";

        public int UpdateOperateState(string code, int state)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtOrders set OperateState = @state where OrdersCode = @code", new { code, state });
        }

        /// <summary>
        /// 某类订单中处于这些操作状态的
        /// </summary>
        private static PagedList<VtOrdersModel> ByStates(int orderType, int[] states, int pagedIndex, int pagedSize)
        {
            return DBTools.QueryPaged<VtOrdersModel>("select * from VtOrders where OrderType = @orderType and OperateState in @states",
                new { orderType, states }, Newest, pagedIndex, pagedSize);
        }

        /// <summary>
        /// 某类订单中此员工正在领用的（mine 为真）或领用过、现已放下的（mine 为假）
        /// </summary>
        private static PagedList<VtOrdersModel> ByEmployee(int orderType, Guid employeeId, bool current, int pagedIndex, int pagedSize)
        {
            var sql = current
                ? "select o.* from VtOrders o where o.OrderType = @orderType and exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetEmployee = @employeeId and g.OrdersGetState = 1)"
                : "select o.* from VtOrders o where o.OrderType = @orderType and exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetEmployee = @employeeId)"
                  + " and not exists (select 1 from VtOrdersGet g where g.OrdersCode = o.OrdersCode and g.OrdersGetEmployee = @employeeId and g.OrdersGetState = 1)";
            return DBTools.QueryPaged<VtOrdersModel>(sql, new { orderType, employeeId }, "o.CreateDate desc, o.OrdersId desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 某类订单的查询：编号、联系人为包含，订单、付款状态与付款方式为相等，空或 0 不限
        /// </summary>
        private static PagedList<VtOrdersModel> Search(int orderType, VtOrdersModel model, int pagedIndex, int pagedSize)
        {
            model = model ?? new VtOrdersModel();
            var sql = "select * from VtOrders where OrderType = @orderType";
            if (!string.IsNullOrWhiteSpace(model.OrdersCode)) sql += " and OrdersCode like concat('%', @OrdersCode, '%')";
            if (!string.IsNullOrWhiteSpace(model.LinkManName)) sql += " and LinkManName like concat('%', @LinkManName, '%')";
            if (model.OrderState != 0) sql += " and OrderState = @OrderState";
            if (model.PayState != 0) sql += " and PayState = @PayState";
            if (model.PayType != 0) sql += " and PayType = @PayType";
            return DBTools.QueryPaged<VtOrdersModel>(sql, new { orderType, OrdersCode = (model.OrdersCode ?? "").Trim(), LinkManName = (model.LinkManName ?? "").Trim(), model.OrderState, model.PayState, model.PayType },
                Newest, pagedIndex, pagedSize);
        }

        /// <summary>签单：已签未签单（外呼确认、退回签单组、签单放弃、资源确认存在）</summary>
        public PagedList<VtOrdersModel> QueryTeamOrders(int pagedIndex, int pagedSize)
        {
            return ByStates(B2B, new[] { 203, 402, 407, 503 }, pagedIndex, pagedSize);
        }

        /// <summary>签单：团外待复签（已签单、退回团外签单、复签放弃）</summary>
        public PagedList<VtOrdersModel> QueryOutTeamOrders(int pagedIndex, int pagedSize)
        {
            return ByStates(B2B, new[] { 403, 405, 408 }, pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> QueryMyGetOrder(Guid employeeId, int pagedIndex, int pagedSize)
        {
            return ByEmployee(B2B, employeeId, true, pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> QueryMyDisposeOrders(Guid employeeId, int pagedIndex, int pagedSize)
        {
            return ByEmployee(B2B, employeeId, false, pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> QueryAllOrdes(VtOrdersModel model, int pagedIndex, int pagedSize)
        {
            return Search(B2B, model, pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> QueryB2BOrderList(VtOrdersModel model, int pagedIndex, int pagedSize)
        {
            return Search(B2B, model, pagedIndex, pagedSize);
        }

        /// <summary>资源：待确认（外呼确认、资源放弃）</summary>
        public PagedList<VtOrdersModel> GetToBeConfirmOrders(int pagedIndex, int pagedSize)
        {
            return ByStates(B2B, new[] { 203, 502 }, pagedIndex, pagedSize);
        }

        /// <summary>资源：跟单处理中的（同业跟单领用、放弃）</summary>
        public PagedList<VtOrdersModel> GetMerchandiserAffirmOrders(int pagedIndex, int pagedSize)
        {
            return ByStates(B2B, new[] { 201, 202 }, pagedIndex, pagedSize);
        }

        /// <summary>资源：待出团（复签中、制作出团通知书）</summary>
        public PagedList<VtOrdersModel> GetToBeOutTeamOrders(int pagedIndex, int pagedSize)
        {
            return ByStates(B2B, new[] { 404, 512 }, pagedIndex, pagedSize);
        }

        /// <summary>资源：待结算（散客签单完毕、资源审核、资源审核放弃）</summary>
        public PagedList<VtOrdersModel> GetToSettlementOrders(int pagedIndex, int pagedSize)
        {
            return ByStates(B2B, new[] { 406, 505, 506 }, pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> QueryResourceOrders(VtOrdersModel model, int pagedIndex)
        {
            return Search(B2B, model, pagedIndex, 10);
        }

        public PagedList<VtOrdersModel> GetOrdersByEmployeeId(Guid employeeId, int pagedIndex)
        {
            return ByEmployee(B2B, employeeId, true, pagedIndex, 10);
        }

        public PagedList<VtOrdersModel> GetProcessedOrders(Guid employeeId, int pagedIndex)
        {
            return ByEmployee(B2B, employeeId, false, pagedIndex, 10);
        }

        /// <summary>同业跟单：待处理（新订单、同业跟单放弃）</summary>
        public PagedList<VtOrdersModel> UntreatedOrderList(int pagedIndex, int pagedSize)
        {
            return ByStates(B2B, new[] { 101, 202 }, pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> ProcessingOrdersList(Guid employeeId, int pagedIndex)
        {
            return ByEmployee(B2B, employeeId, true, pagedIndex, 10);
        }

        public PagedList<VtOrdersModel> ProcessOkOrdersList(Guid employeeId, int pagedIndex)
        {
            return ByEmployee(B2B, employeeId, false, pagedIndex, 10);
        }

        /// <summary>门店签单：待签（新订单、退回、放弃、资源确认存在）</summary>
        public PagedList<VtOrdersModel> ShopQueryTeamOrders(int pagedIndex, int pagedSize)
        {
            return ByStates(Shop, new[] { 101, 407, 503, 602 }, pagedIndex, pagedSize);
        }

        /// <summary>门店签单：待复签</summary>
        public PagedList<VtOrdersModel> ShopQueryOutTeamOrders(int pagedIndex, int pagedSize)
        {
            return ByStates(Shop, new[] { 603, 605, 408 }, pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> ShopQueryMyGetOrder(Guid employeeId, int pagedIndex, int pagedSize)
        {
            return ByEmployee(Shop, employeeId, true, pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> ShopQueryMyDisposeOrders(Guid employeeId, int pagedIndex, int pagedSize)
        {
            return ByEmployee(Shop, employeeId, false, pagedIndex, pagedSize);
        }

        public PagedList<VtOrdersModel> ShopQueryAllOrdes(VtOrdersModel model, int pagedIndex, int pagedSize)
        {
            return Search(Shop, model, pagedIndex, pagedSize);
        }
    }
}
