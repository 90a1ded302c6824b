/*
 * Reads and writes resource-check cost rows in VtResourceCheck, one per resource of an order, and
 * feeds team payment requests. Cancelling an order sets CheckState 2, which the team queries and
 * the request searches leave out. The request searches share CheckFrom for joins and filters, and
 * CheckArgs turns null inputs into sentinels that switch those filters off. GroupSelect totals the
 * filtered rows per team and resource, and the no-page variant also writes grand totals back onto
 * the check argument. Costs settled by a request are found again through VtResourceBalanceDetail
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.FinancialManager
{
    /// <summary>
    /// 订单资源审核
    /// </summary>
    public class VTResourceCheckService
    {
    
        /// <summary>
        /// 订单的资源核对记录
        /// </summary>
        public List<VtResourceCheckModel> GetResourceCheckListByOrderCode(string code)
        {
            // Returned in Id order; the list is empty when the order has no rows.
            using (var db = DBTools.Open())
                return db.Query<VtResourceCheckModel>("select * from VtResourceCheck where OrdersCode = @code order by Id", new { code }).ToList();
        }

        /// <summary>
        /// 订单取消：其资源核对记录置为订单取消
        /// </summary>
        public int UpdateByOrderCode(string code)
        {
            // Returns how many rows changed; the rows keep all their other values.
            using (var db = DBTools.Open())
                return db.Execute("update VtResourceCheck set CheckState = 2 where OrdersCode = @code", new { code });
        }

        public VtResourceCheckModel GetResourceCheck(string code)
        {
            // Returns null when the code is unknown.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtResourceCheckModel>("select * from VtResourceCheck where ResourceCheckCode = @code", new { code });
        }

        /// <summary>
        /// 更新请款状态
        /// </summary>
        public int UpdateVtResourceCheckIsGetMoney(VtResourceCheckModel model)
        {
            // Writes only IsGetMoney, matched on ResourceCheckCode.
            using (var db = DBTools.Open())
                return db.Execute("update VtResourceCheck set IsGetMoney = @IsGetMoney where ResourceCheckCode = @ResourceCheckCode", new { model.IsGetMoney, model.ResourceCheckCode });
        }

        public int AddVtResource(List<VtResourceCheckModel> list)
        {
            // Select stamps CreateDate on each caller's model as Dapper enumerates the list, so
            // the passed objects are changed. Dapper runs InsertSql once per element, and the
            // result is the total row count, which is 0 for an empty list.
            using (var db = DBTools.Open())
                return db.Execute(InsertSql, list.Select(m => { m.CreateDate = DateTime.Now; return m; }));
        }

        /// <summary>
        /// Each model must supply every parameter listed here. IsGetMoney comes from the caller,
        /// and CheckState is not part of the insert.
        /// </summary>
        internal const string InsertSql = "insert into VtResourceCheck (ResourceCheckCode, OrdersCode, TeamNum, ResourcesCode, ResourcesName, ResourcesType, SupplierCode, SupplierName, IsFixed, AdultManNum, OldManNum, ChildNum, TotalPayable, TotalPrice, TotalPocket, IsGetMoney, Currency, ExchangeRate, CreateDate) values (@ResourceCheckCode, @OrdersCode, @TeamNum, @ResourcesCode, @ResourcesName, @ResourcesType, @SupplierCode, @SupplierName, @IsFixed, @AdultManNum, @OldManNum, @ChildNum, @TotalPayable, @TotalPrice, @TotalPocket, @IsGetMoney, @Currency, @ExchangeRate, @CreateDate)";
    

        /// <summary>
        /// Selects the ResourcesType 5 rows, which the summary below calls the team's visa cost.
        /// </summary>
        internal const string VisaSql = "select * from VtResourceCheck where TeamNum = @teamNum and ResourcesType = 5";

        /// <summary>
        /// 团的签证成本
        /// </summary>
        public List<VtResourceCheckModel> GetResourceCheckVisaByTeamNum(string teamNum)
        {
            using (var db = DBTools.Open())
                return db.Query<VtResourceCheckModel>(VisaSql + " order by Id", new { teamNum }).ToList();
        }

        /// <summary>
        /// 团某一资源的成本（签证请款与团款请款按此记请款明细）
        /// </summary>
        public List<VtResourceCheckModel> GetResourceCheckVisaByTeamNum(string teamNum, string resourceCode)
        {
            // This overload has no ResourcesType filter; it returns every row of the team with
            // that resource code.
            using (var db = DBTools.Open())
                return db.Query<VtResourceCheckModel>("select * from VtResourceCheck where TeamNum = @teamNum and ResourcesCode = @resourceCode order by Id", new { teamNum, resourceCode }).ToList();
        }

        /// <summary>
        /// 资源审核带资源币种；type 为 1 时 code 是团号，否则是订单号
        /// </summary>
        public List<VtResourceCheckModel> GetResourceCheckModelByOrder(string code, int type)
        {
            // @type picks the compared column: type 1 matches code against TeamNum, and any other
            // value matches it against OrdersCode. The left join keeps rows without a HotResources
            // entry, giving them a null currency.
            using (var db = DBTools.Open())
                return db.Query<VtResourceCheckModel>("select c.*, r.CurrencyType as Currency from VtResourceCheck c left join HotResources r on r.ResourcesCode = c.ResourcesCode where (case when @type = 1 then c.TeamNum else c.OrdersCode end) = @code order by c.Id", new { code, type }).ToList();
        }

        /// <summary>
        /// 记下结算额、扣减、请款状态、核对状态与付款状态（model 为读出的整行）
        /// </summary>
        public int UpdateVtResourceById(VtResourceCheckModel model)
        {
            // All five columns are overwritten from the model, so passing a partly filled model
            // clears the rest; rows are matched on Id.
            using (var db = DBTools.Open())
                return db.Execute("update VtResourceCheck set TotalPrice = @TotalPrice, TotalPocket = @TotalPocket, IsGetMoney = @IsGetMoney, CheckState = @CheckState, BalanceState = @BalanceState where Id = @Id", new { model.TotalPrice, model.TotalPocket, model.IsGetMoney, model.CheckState, model.BalanceState, model.Id });
        }

        /// <summary>
        /// 团的某类成本：固定与否、币种、资源类型（订单取消的不算）
        /// </summary>
        public List<VtResourceCheckModel> GetResourceCheckByTeam(string teamCode, int isFixed, int currency, int resourcesType)
        {
            // All four filters are exact matches, and cancelled rows (CheckState 2) are excluded.
            using (var db = DBTools.Open())
                return db.Query<VtResourceCheckModel>("select * from VtResourceCheck where TeamNum = @teamCode and IsFixed = @isFixed and Currency = @currency and ResourcesType = @resourcesType and CheckState <> 2 order by Id", new { teamCode, isFixed, currency, resourcesType }).ToList();
        }

        /// <summary>
        /// 团款请款的条件：供应商（名称、有效）、合同结算方式（0 全部）、团号、请款状态（-1 全部），计调为产品的计调（产品未指定计调时人人可见）
        /// </summary>
        private const string CheckFrom = " from VtResourceCheck c join TeamGroup g on g.TramNum = c.TeamNum left join HotInformation h on h.InformationCode = g.ProductCode left join HotResources r on r.ResourcesCode = c.ResourcesCode left join CrmSupplier s on s.SupplierCode = c.SupplierCode"
            + " where c.CheckState <> 2 and (@TeamNum is null or c.TeamNum = @TeamNum) and (@SupplierName is null or c.SupplierName like concat('%', @SupplierName, '%')) and (@IsAvlid = -1 or s.IsAvlid = @IsAvlid)"
            + " and (@SettledType = 0 or coalesce((select ct.SettledType from CommContract ct where ct.DistributorsCode = c.SupplierCode order by ct.State = 0 desc, ct.CreateDate desc limit 1), 4) = @SettledType)"
            + " and (@IsGetMoney = -1 or c.IsGetMoney = @IsGetMoney) and (h.ProductManagerId is null or h.ProductManagerId = @managerId)";

        /// <summary>
        /// CheckFrom picks the contract as the request searches do (State 0 first, then newest, and
        /// 4 if none). Rows whose product has no ProductManagerId, including teams with no
        /// HotInformation match, are visible to every manager, and a supplier validity filter drops
        /// costs with no CrmSupplier row. Rows are totalled per team and resource: TotalPrice falls
        /// back to TotalPayable per row, adults include OldManNum, and IsGetMoney is the minimum,
        /// so flags 1 and 0 give 0. OrdersDetailCode comes from the lowest-DetailId level-1 detail
        /// of the smallest order code, falling back to DetailId as text.
        /// </summary>
        private const string GroupSelect = "select t.*, (select coalesce(d.OrderDetailCode, cast(d.DetailId as char)) from VtOrdersDetail d where d.OrdersCode = t.OrdersCode and d.OrderDetailLevel = 1 order by d.DetailId limit 1) as OrdersDetailCode from (select c.TeamNum, c.ResourcesCode, max(c.ResourcesName) as ResourcesName, max(c.ResourcesType) as ResourcesType, max(c.SupplierCode) as SupplierCode, max(c.SupplierName) as SupplierName,"
            + " sum(c.TotalPayable) as TotalPayable, sum(coalesce(c.TotalPrice, c.TotalPayable)) as TotalPrice, sum(c.AdultManNum + c.OldManNum) as AdultManNum, sum(c.ChildNum) as ChildNum, min(c.IsGetMoney) as IsGetMoney,"
            + " max(r.Currency) as Currency, max(h.ProductType) as ProductType, min(c.OrdersCode) as OrdersCode" + CheckFrom + " group by c.TeamNum, c.ResourcesCode) t";

        /// <summary>
        /// Null inputs mean no filter: a null check gives no team filter and IsGetMoney -1, a null
        /// supplier gives no name or validity filter, and a null contract gives SettledType 0.
        /// Blank text also disables its filter, and other text is trimmed. managerId is always
        /// applied.
        /// </summary>
        private static object CheckArgs(CrmSupplierModel supplier, CommContractModel contract, VtResourceCheckModel check, Guid managerId)
        {
            return new
            {
                TeamNum = check == null || string.IsNullOrWhiteSpace(check.TeamNum) ? null : check.TeamNum.Trim(),
                IsGetMoney = check == null ? -1 : check.IsGetMoney,
                SupplierName = supplier == null || string.IsNullOrWhiteSpace(supplier.SupplierName) ? null : supplier.SupplierName.Trim(),
                IsAvlid = supplier == null ? -1 : supplier.IsAvlid,
                SettledType = contract == null ? 0 : contract.SettledType,
                managerId
            };
        }

        /// <summary>
        /// 团款请款：按团、资源合计的成本，分页
        /// </summary>
        public PagedList<VtResourceCheckModel> GetCheckListGroup(CrmSupplierModel supplier, CommContractModel contract, VtResourceCheckModel check, int pagedIndex, int pagedSize, Guid managerId)
        {
            // Sorted by team, then resource; a page size below 1 becomes 10.
            return DBTools.QueryPaged<VtResourceCheckModel>(GroupSelect, CheckArgs(supplier, contract, check, managerId), "TeamNum, ResourcesCode", pagedIndex, pagedSize < 1 ? 10 : pagedSize);
        }

        /// <summary>
        /// 团款请款：按团、资源合计的全部成本；合计金额与人数记在条件 check 上
        /// </summary>
        public List<VtResourceCheckModel> GetCheckListGroupNoPage(CrmSupplierModel supplier, CommContractModel contract, VtResourceCheckModel check, Guid managerId)
        {
            List<VtResourceCheckModel> list;
            using (var db = DBTools.Open())
                list = db.Query<VtResourceCheckModel>(GroupSelect + " order by TeamNum, ResourcesCode", CheckArgs(supplier, contract, check, managerId)).ToList();
            // The check argument doubles as output: grand totals over all groups are written onto
            // it, with a null TotalPrice counted as 0. For example, groups of 300 and 450 give
            // SumAccount 750. Nothing is written when check is null.
            if (check != null)
            {
                check.SumAccount = list.Sum(m => m.TotalPrice ?? 0);
                check.SumAdultsNumber = list.Sum(m => m.AdultManNum);
                check.SumChildrenNumber = list.Sum(m => m.ChildNum);
            }
            return list;
        }

        /// <summary>
        /// 团款请款：条件下的每一条成本
        /// </summary>
        public List<VtResourceCheckModel> GetCheckListNoPage(CrmSupplierModel supplier, CommContractModel contract, VtResourceCheckModel check, Guid managerId)
        {
            // Applies the same filters as the grouped queries, but returns one row per cost in Id
            // order, without totals.
            using (var db = DBTools.Open())
                return db.Query<VtResourceCheckModel>("select c.*" + CheckFrom + " order by c.Id", CheckArgs(supplier, contract, check, managerId)).ToList();
        }

        /// <summary>
        /// 请款单结算的成本（带资源币种）
        /// </summary>
        public List<VtResourceCheckModel> GetCheckListGroupNoPageByResourceDrawCode(string code)
        {
            // Follows the links stored by VTResourceBalanceDetailService.Insert from a request
            // code to its costs, adding the resource's Currency. The list is empty when the
            // request has no detail rows.
            using (var db = DBTools.Open())
                return db.Query<VtResourceCheckModel>("select c.*, r.Currency from VtResourceBalanceDetail d join VtResourceCheck c on c.ResourceCheckCode = d.ResourceCheckCode left join HotResources r on r.ResourcesCode = c.ResourcesCode where d.ResourceDrawCode = @code order by c.Id", new { code }).ToList();
        }
    }
}
