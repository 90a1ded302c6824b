/*
 * Stores, searches and prints supplier payment requests and supplier refund receipts in
 * VtResourceBalance. Every search goes through BalanceSelect, which wraps the table in a derived
 * table adding PayType from the supplier's contract, so that later WHERE clauses can filter on it.
 * BalanceWhere and BalanceArgs supply the shared filters, and each public search appends its own
 * FinancingType and PayType conditions. GetBalanceByModel builds the printable slip by loading one
 * request and filling its text fields from the dictionary file, the employee service and the
 * supplier contract.
 */
using BELTETRA.Core.Tools;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.FinancialManager
{
    /// <summary>
    /// 供应商请款（收款）单
    /// </summary>
    public class VTResourceBalanceService
    {
        /// <summary>
        /// 订单的请款单
        /// </summary>
        public List<VtResourceBalanceModel> GetList(string code)
        {
            // Sorted by ResourceDrawCode; the list is empty when the order has no requests.
            using (var db = DBTools.Open())
                return db.Query<VtResourceBalanceModel>("select * from VtResourceBalance where OrdersCode = @code order by ResourceDrawCode", new { code }).ToList();
        }

        public int Insert(VtResourceBalanceModel model)
        {
            // Writes every listed column from the model as it stands and returns the affected row
            // count.
            using (var db = DBTools.Open())
                return db.Execute("insert into VtResourceBalance (ResourceDrawCode, FinancingType, FundType, OrdersCode, OrdersDetailCode, OrderSource, TeamNum, SupplierCode, SupplierName, BalanceType, BalanceDate, DrawMoney, DrawState, CreatedBy, DrawDate, ResourceCode, ResourceCheckCode, ExchangeRate, isTicket, isFix) values (@ResourceDrawCode, @FinancingType, @FundType, @OrdersCode, @OrdersDetailCode, @OrderSource, @TeamNum, @SupplierCode, @SupplierName, @BalanceType, @BalanceDate, @DrawMoney, @DrawState, @CreatedBy, @DrawDate, @ResourceCode, @ResourceCheckCode, @ExchangeRate, @isTicket, @isFix)", model);
        }
    

        /// <summary>
        /// 团某资源的请款单
        /// </summary>
        public List<VtResourceBalanceModel> GetPayoutListTeam(string teamNum, string resourceCode)
        {
            // Requires an exact match on both team and resource code, sorted by request code.
            using (var db = DBTools.Open())
                return db.Query<VtResourceBalanceModel>("select * from VtResourceBalance where TeamNum = @teamNum and ResourceCode = @resourceCode order by ResourceDrawCode", new { teamNum, resourceCode }).ToList();
        }

        /// <summary>
        /// 请款单与其付款方式（供应商合同的结算方式，无合同为 4 单团结算）
        /// </summary>
        private const string BalanceSelect = "select * from (select b.*, coalesce((select c.SettledType from CommContract c where c.DistributorsCode = b.SupplierCode order by c.State = 0 desc, c.CreateDate desc limit 1), 4) as PayType from VtResourceBalance b) b";

        /// <summary>
        /// Sentinels switch filters off: FundType 0, DrawState -1, and a null supplier name, team
        /// or request code. The supplier name matches as a substring, while team and request code
        /// match exactly. It starts with WHERE, so callers append further conditions with AND.
        /// </summary>
        private const string BalanceWhere = " where (@FundType = 0 or b.FundType = @FundType) and (@DrawState = -1 or b.DrawState = @DrawState) and (@SupplierName is null or b.SupplierName like concat('%', @SupplierName, '%')) and (@TeamNum is null or b.TeamNum = @TeamNum) and (@ResourceDrawCode is null or b.ResourceDrawCode = @ResourceDrawCode)";

        private static object BalanceArgs(VtResourceBalanceModel model)
        {
            // A null model becomes one with PayType and FinancingType -1, so the appended filters
            // match everything; FundType and DrawState keep that new model's default values.
            model = model ?? new VtResourceBalanceModel { PayType = -1, FinancingType = -1 };
            // Text filters are trimmed, and blank text becomes null so BalanceWhere ignores it.
            // For example, " T01 " filters TeamNum = 'T01', while "   " filters nothing.
            return new
            {
                model.FundType,
                model.PayType,
                model.FinancingType,
                model.DrawState,
                SupplierName = string.IsNullOrWhiteSpace(model.SupplierName) ? null : model.SupplierName.Trim(),
                TeamNum = string.IsNullOrWhiteSpace(model.TeamNum) ? null : model.TeamNum.Trim(),
                ResourceDrawCode = string.IsNullOrWhiteSpace(model.ResourceDrawCode) ? null : model.ResourceDrawCode.Trim()
            };
        }

        /// <summary>
        /// 请款单查询（资金类型 0、付款方式 -1、融资类型 -1、付款状态 -1 为全部），新的在前
        /// </summary>
        public PagedList<VtResourceBalanceModel> GetResourceBalancePage(VtResourceBalanceModel model, int pagedIndex, int pagedSize)
        {
            // PayType is the SettledType of the supplier's contract: contracts with State 0 come
            // first, then the newest by CreateDate, and 4 is used when there is no contract.
            // Newest request codes come first, and a page size below 1 becomes 10.
            return DBTools.QueryPaged<VtResourceBalanceModel>(BalanceSelect + BalanceWhere + " and (@PayType = -1 or b.PayType = @PayType) and (@FinancingType = -1 or b.FinancingType = @FinancingType)", BalanceArgs(model), "ResourceDrawCode desc", pagedIndex, pagedSize < 1 ? 10 : pagedSize);
        }

        /// <summary>
        /// 供应商退款（收款单，融资类型 2）查询
        /// </summary>
        public PagedList<VtResourceBalanceModel> GetPayBackResourceBalancePage(VtResourceBalanceModel model, int pagedIndex, int pagedSize)
        {
            // Only FinancingType 2 rows are returned; the PayType and FinancingType arguments are
            // passed but not referenced by this query.
            return DBTools.QueryPaged<VtResourceBalanceModel>(BalanceSelect + BalanceWhere + " and b.FinancingType = 2", BalanceArgs(model), "ResourceDrawCode desc", pagedIndex, pagedSize < 1 ? 10 : pagedSize);
        }

        /// <summary>
        /// 按供应商、资源、结算方式、请款人合计的付款请款单（打印领款单用；付款方式 -1 为全部）
        /// </summary>
        public PagedList<VtResourceBalanceModel> GetResourceBalancePageGroupBy(VtResourceBalanceModel model, int pagedIndex, int pagedSize)
        {
            // Cutting the "select * from " prefix leaves only the derived table "(select b.*, ...)
            // b", so the aggregate column list replaces the star; changing the start of
            // BalanceSelect breaks this. Only FinancingType 1 rows are used. Per supplier,
            // resource, settlement type and requester, DrawMoney is summed, DrawDate is the
            // latest, DrawState is the lowest, and Id carries the row count. For example, requests
            // of 100, 200 and 50 give DrawMoney 350 and Id 3.
            return DBTools.QueryPaged<VtResourceBalanceModel>("select b.SupplierCode, b.SupplierName, b.ResourceCode, b.BalanceType, b.CreatedBy, sum(b.DrawMoney) as DrawMoney, max(b.DrawDate) as DrawDate, min(b.DrawState) as DrawState, count(*) as Id from " + BalanceSelect.Substring("select * from ".Length) + BalanceWhere + " and (@PayType = -1 or b.PayType = @PayType) and b.FinancingType = 1 group by b.SupplierCode, b.SupplierName, b.ResourceCode, b.BalanceType, b.CreatedBy",
                BalanceArgs(model), "SupplierName, SupplierCode, ResourceCode", pagedIndex, pagedSize < 1 ? 10 : pagedSize);
        }

        public VtResourceBalanceModel GetResourceBalanceModel(string code)
        {
            // Returns null when no request has that code; the row includes the derived PayType.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtResourceBalanceModel>(BalanceSelect + " where b.ResourceDrawCode = @code", new { code });
        }

        public VtResourceBalanceModel GetResourceBalanceModelById(int id)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtResourceBalanceModel>(BalanceSelect + " where b.Id = @id", new { id });
        }

        /// <summary>
        /// 付款：记下付款状态、付款人与付款时间
        /// </summary>
        public int Update(VtResourceBalanceModel model)
        {
            // Matched on ResourceDrawCode. BalanceDate and DrawMoney are overwritten too, so the
            // model must carry their current values. Returns the affected row count.
            using (var db = DBTools.Open())
                return db.Execute("update VtResourceBalance set DrawState = @DrawState, ChargerId = @ChargerId, BalanceDate = @BalanceDate, DrawMoney = @DrawMoney where ResourceDrawCode = @ResourceDrawCode", model);
        }

        /// <summary>
        /// 订单明细已收回的供应商退款
        /// </summary>
        public List<VtResourceBalanceModel> GetPaybackList(string ordersDetailCode)
        {
            // Returns only refund receipts (FinancingType 2) with DrawState 1 for one order
            // detail.
            using (var db = DBTools.Open())
                return db.Query<VtResourceBalanceModel>("select * from VtResourceBalance where OrdersDetailCode = @ordersDetailCode and FinancingType = 2 and DrawState = 1 order by ResourceDrawCode", new { ordersDetailCode }).ToList();
        }

        /// <summary>
        /// 付款单（打印）：结算方式、请款人、金额大写、供应商合同的结算方式与账号
        /// </summary>
        public VtResourceBalanceModel GetBalanceByModel(string code, string dictPath)
        {
            var xml = new XMLTools(dictPath);
            // The request is loaded on its own connection. The fields set below exist only on the
            // returned model and are not written back.
            var model = GetResourceBalanceModel(code);
            model.BalancetypeValue = xml.GetDictionary("SuppliersSettlementType", model.BalanceType.ToString());
            var employee = new EmployeeService().GetEmployeeById(model.CreatedBy);
            // The employee name is empty when the creator is not found.
            model.EmployeeName = employee == null ? "" : employee.Name;
            // A null DrawMoney is converted as 0.
            model.DrawMoneyBig = Rmb.ToCmycurD(model.DrawMoney ?? 0);
            var contract = new CommContractService().GetAvlidContractByDistributorsCode(model.SupplierCode);
            // Without a contract, SettleValue, AccountNum and BankAccount are left unset.
            if (contract != null)
            {
                model.SettleValue = xml.GetDictionary("SettledType", contract.SettledType.ToString());
                model.AccountNum = contract.SettledNum;
                model.BankAccount = contract.BankAccount;
            }
            return model;
        }
    }
}
