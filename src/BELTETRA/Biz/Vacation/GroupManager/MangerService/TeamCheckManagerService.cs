/*
 * Handles cost review for tour teams. It builds fixed per-order costs from stock resources the
 * first time they are read, adds extra non-fixed costs, and raises payment requests against costs.
 * It also rolls orders, income lines and costs into a per-team accounting with gross margin and an
 * approval trail. Many reads pass through GetOrderResourceList, which can insert fixed costs, so
 * GetTeamCheck, GetResourceFixList and GetOrderVisaByTeamNum may write. A payment request inserts
 * a VtResourceBalance row and a detail row linking it to each cost, then marks those costs
 * IsGetMoney 2.
 */
using BELTETRA.Biz.Vacation.FinancialManager.MangerService;
using BELTETRA.NewModels.QModel.Vacation.GroupQModel;
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Biz.Vacation.FinancialManager;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.GroupManager.MangerService
{
    /// <summary>
    /// 成本审核：订单的资源成本、非固定成本与请款
    /// </summary>
    public class TeamCheckManagerService
    {
        /// <summary>
        /// 订单的资源审核；订单尚无审核时先按库存的资源建固定成本（底价乘人数）
        /// </summary>
        public List<VtResourceCheckModel> GetOrderResourceList(string code, string dictPath)
        {
            using (var db = DBTools.Open())
            {
                // Fixed costs are built only when the order has no IsFixed = 1 row; existing extra
                // rows alone do not stop the build, and a second call finds the fixed rows and
                // only reads.
                if (db.ExecuteScalar<int>("select count(*) from VtResourceCheck where OrdersCode = @code and IsFixed = 1", new { code }) == 0)
                {
                    // With no order nothing is built, and only rows already stored for the code
                    // are returned.
                    var order = db.QueryFirstOrDefault<VtOrdersModel>("select * from VtOrders where OrdersCode = @code", new { code });
                    if (order != null)
                    {
                        // Resources come from the quota that matches the order's product, channel
                        // and departure date. With no match nothing is inserted, and the next call
                        // tries again.
                        var resources = db.Query<HotResourcesModel>("select r.*, s.SupplierName from HotQuota q join HotQuotaResources qr on qr.QuotaCode = q.QuotaCode join HotResources r on r.ResourcesCode = qr.ResourcesCode left join CrmSupplier s on s.SupplierCode = r.Supplier where q.InformationNum = @InformationCode and q.ChannelsCode = @ChannelsCode and q.Dates = @LeaveDate order by r.ResourcesCode",
                            new { order.InformationCode, order.ChannelsCode, order.LeaveDate }).ToList();
                        // ToList runs the Select once, so each resource draws exactly one sequence
                        // number. Missing child or senior prices fall back to ReservePrice.
                        // Example: ReservePrice 100, ChildrenPrice null, OldManPrice 80, with 2
                        // adults, 1 child and 1 senior, gives 100*2 + 100*1 + 80*1 = 380.
                        var list = resources.Select(r => new VtResourceCheckModel
                        {
                            ResourceCheckCode = DBTools.GetSeqNo("17"),
                            OrdersCode = code,
                            TeamNum = order.TeamNum,
                            ResourcesCode = r.ResourcesCode,
                            ResourcesName = r.ResourcesName,
                            ResourcesType = r.ResourcesType,
                            SupplierCode = r.Supplier,
                            SupplierName = r.SupplierName,
                            Currency = r.CurrencyType,
                            ExchangeRate = r.Exchange_rate,
                            IsFixed = 1,
                            AdultManNum = order.AdultNum,
                            OldManNum = order.OldNum,
                            ChildNum = order.ChildNum,
                            TotalPayable = r.ReservePrice * order.AdultNum + (r.ChildrenPrice ?? r.ReservePrice) * order.ChildNum + (r.OldManPrice ?? r.ReservePrice) * order.OldNum
                        }).ToList();
                        // The editable price starts equal to the computed payable;
                        // UpdateResourceCheck later changes TotalPrice and leaves TotalPayable as
                        // built.
                        list.ForEach(m => m.TotalPrice = m.TotalPayable);
                        if (list.Count > 0) new VTResourceCheckService().AddVtResource(list);
                    }
                }
                // Sorting on IsFixed puts fixed rows (1) before extra costs (2).
                return db.Query<VtResourceCheckModel>("select * from VtResourceCheck where OrdersCode = @code order by IsFixed, ResourceCheckCode", new { code }).ToList();
            }
        }

        /// <summary>
        /// 改固定成本
        /// </summary>
        public int UpdateResourceCheck(VtResourceCheckModel model, string dictPath)
        {
            // Only the price and the deduction change; the computed TotalPayable stays as built.
            // Returns 0 for an unknown code.
            using (var db = DBTools.Open())
                return db.Execute("update VtResourceCheck set TotalPrice = @TotalPrice, TotalPocket = @TotalPocket where ResourceCheckCode = @ResourceCheckCode", new { model.TotalPrice, model.TotalPocket, model.ResourceCheckCode });
        }

        /// <summary>
        /// 批量改固定成本：给了团号时为团里该资源的各项成本，否则为与该审核同订单同资源的固定成本
        /// </summary>
        public int UpdateResourceCheckBatch(VtResourceCheckModel model, string dictPath)
        {
            // AND binds before OR. So a row c is updated when it shares the resource with the
            // given check k and either belongs to k's order and is fixed, or belongs to k's team
            // and that team equals @TeamNum. With TeamNum null the second branch never matches, so
            // only the order's fixed rows for that resource change.
            using (var db = DBTools.Open())
                return db.Execute("update VtResourceCheck c join VtResourceCheck k on k.ResourcesCode = c.ResourcesCode and (k.OrdersCode = c.OrdersCode and c.IsFixed = 1 or k.TeamNum = c.TeamNum and k.TeamNum = @TeamNum) set c.TotalPrice = @TotalPrice, c.TotalPocket = @TotalPocket where k.ResourceCheckCode = @ResourceCheckCode", new { model.TotalPrice, model.TotalPocket, model.ResourceCheckCode, model.TeamNum });
        }

        /// <summary>
        /// Returns the resource with its supplier name, or null for an unknown code; CurrencyType
        /// is also returned under the alias Currency. AddTeamResource and OutResourceBalance read
        /// its fields directly, so they need a known code.
        /// </summary>
        public HotResourcesModel GetHotResourcesByCode(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotResourcesModel>("select r.*, r.CurrencyType as Currency, s.SupplierName from HotResources r left join CrmSupplier s on s.SupplierCode = r.Supplier where r.ResourcesCode = @code", new { code });
        }

        /// <summary>
        /// 某一类型的启用资源（编号、名称）
        /// </summary>
        public IList<SysDictionary> GetResourcesList(int type)
        {
            // Key is quoted with backticks because it is a reserved word in MySQL. Only rows with
            // IsValid 2 are listed, sorted by name.
            using (var db = DBTools.Open())
                return db.Query<SysDictionary>("select ResourcesCode as `Key`, ResourcesName as Value from HotResources where ResourcesType = @type and IsValid = 2 order by ResourcesName", new { type }).ToList();
        }

        /// <summary>
        /// 资源审核的请款记录；成本编号为空时为该资源的全部请款
        /// </summary>
        public List<VtResourceBalanceModel> SearchResourceBalance(string teamCode, string dictPath, string resourceCode, string resourceCheckCode)
        {
            // A null team or resource code drops that filter, but an empty string does not, and
            // then matches only empty values. The check code filter is dropped when null or empty.
            using (var db = DBTools.Open())
                return db.Query<VtResourceBalanceModel>("select * from VtResourceBalance where (@teamCode is null or TeamNum = @teamCode) and (@resourceCode is null or ResourceCode = @resourceCode) and (@resourceCheckCode is null or @resourceCheckCode = '' or ResourceCheckCode = @resourceCheckCode) order by ResourceDrawCode", new { teamCode, resourceCode, resourceCheckCode }).ToList();
        }

        /// <summary>
        /// 资源审核的请款（不含代收转付的收款）
        /// </summary>
        public List<VtResourceBalanceModel> SearchResourceBalanceSupply(string teamCode, string dictPath, string resourceCode, string resourceCheckCode)
        {
            // Runs the full query and filters in memory; FinancingType 2 rows are left out.
            return SearchResourceBalance(teamCode, dictPath, resourceCode, resourceCheckCode).Where(b => b.FinancingType != 2).ToList();
        }

        /// <summary>
        /// 请款：单号取自序列，供应商与订单取自资源审核
        /// </summary>
        public void AddResourceBalance(VtResourceBalanceModel model, string dictPath, int fundType)
        {
            // The check must exist. Its order, team, supplier and resource are copied onto the
            // request, overriding whatever the caller set.
            var check = new VTResourceCheckService().GetResourceCheck(model.ResourceCheckCode);
            model.ResourceDrawCode = DBTools.GetSeqNo("18");
            model.FinancingType = 1;
            model.FundType = fundType;
            model.OrdersCode = check.OrdersCode;
            model.TeamNum = check.TeamNum;
            model.SupplierCode = check.SupplierCode;
            model.SupplierName = check.SupplierName;
            model.ResourceCode = check.ResourcesCode;
            // A new request always starts at DrawState 0, with balance and draw dates set to the
            // same moment.
            model.DrawState = 0;
            model.BalanceDate = model.DrawDate = DateTime.Now;
            model.CreatedBy = GlobalContext.Current.UserInfo.EmployeeId;
            new VTResourceBalanceService().Insert(model);
            // The detail row ties the request to this one cost. The cost is then marked IsGetMoney
            // 2, which GetTeamOrderList treats as requested and VisaPay skips.
            new VTResourceBalanceDetailService().Insert(new VtResourceBalanceDetailModel { OrdersCode = check.OrdersCode, ResourceCheckCode = check.ResourceCheckCode, ResourceDrawCode = model.ResourceDrawCode });
            new VTResourceCheckService().UpdateVtResourceCheckIsGetMoney(new VtResourceCheckModel { ResourceCheckCode = check.ResourceCheckCode, IsGetMoney = 2 });
        }

        /// <summary>
        /// 加非固定成本
        /// </summary>
        public void AddTeamResource(VtResourceCheckModel model, string dictPath)
        {
            // Both the resource and the order must exist; the order only supplies TeamNum.
            var res = GetHotResourcesByCode(model.ResourcesCode);
            using (var db = DBTools.Open())
            {
                var order = db.QueryFirstOrDefault<VtOrdersModel>("select * from VtOrders where OrdersCode = @OrdersCode", new { model.OrdersCode });
                model.TeamNum = order.TeamNum;
            }
            // Name, type, supplier, currency and rate always come from the resource, whatever the
            // caller sent. IsFixed 2 marks the row as an extra cost, which DeleteTeamResource and
            // GetTeamResourceList select on.
            model.ResourceCheckCode = DBTools.GetSeqNo("17");
            model.ResourcesName = res.ResourcesName;
            model.ResourcesType = res.ResourcesType;
            model.SupplierCode = res.Supplier;
            model.SupplierName = res.SupplierName;
            model.Currency = res.CurrencyType;
            model.ExchangeRate = res.Exchange_rate;
            model.IsFixed = 2;
            // A TotalPrice given by the caller is kept; otherwise it starts equal to TotalPayable.
            model.TotalPrice = model.TotalPrice ?? model.TotalPayable;
            new VTResourceCheckService().AddVtResource(new List<VtResourceCheckModel> { model });
        }

        /// <summary>
        /// 资源审核是否已请款
        /// </summary>
        public bool ExistResourceBalance(string code)
        {
            // Returns true once any request names this check, whether posted through
            // AddResourceBalance or OutResourceBalance with a check code.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from VtResourceBalance where ResourceCheckCode = @code", new { code }) > 0;
        }

        /// <summary>
        /// The IsFixed = 2 condition means fixed costs are never removed here; it returns 0 for
        /// them or for an unknown code.
        /// </summary>
        public int DeleteTeamResource(string code, string dictPath)
        {
            using (var db = DBTools.Open())
                return db.Execute("delete from VtResourceCheck where ResourceCheckCode = @code and IsFixed = 2", new { code });
        }

        /// <summary>
        /// Operator and time come from the current user and clock, overwriting any values the
        /// caller set.
        /// </summary>
        public int AddTeamOperateRecord(TeamOperateRecordModel model)
        {
            model.OperatorId = GlobalContext.Current.UserInfo.EmployeeId;
            model.OperateDate = DateTime.Now;
            using (var db = DBTools.Open())
                return db.Execute("insert into TeamOperateRecord (TeamNum, OpState, OperatorContent, OperatorId, OperateDate) values (@TeamNum, @OpState, @OperatorContent, @OperatorId, @OperateDate)", model);
        }
    

        /// <summary>
        /// 请款，未给资金类型时为资源中转请款
        /// </summary>
        public void AddResourceBalance(VtResourceBalanceModel model, string dictPath, int? fundType)
        {
            // fundType ?? 1 is an int, so this calls the int overload above rather than itself;
            // null falls back to 1.
            AddResourceBalance(model, dictPath, fundType ?? 1);
        }

        /// <summary>
        /// 团的签证成本：团内订单尚无成本时先按库存的资源建固定成本
        /// </summary>
        public List<VtResourceCheckModel> GetOrderVisaByTeamNum(string teamCode)
        {
            List<string> orders;
            // Cancelled orders are skipped, in OrdersId order.
            using (var db = DBTools.Open())
                orders = db.Query<string>("select OrdersCode from VtOrders where TeamNum = @teamCode and OrderState <> @Cancel order by OrdersId", new { teamCode, Cancel = (int)OrderState.订单取消 }).ToList();
            // Called only for its side effect of creating missing fixed costs per order; the
            // returned lists are discarded, so dictPath can be null.
            orders.ForEach(o => GetOrderResourceList(o, null));
            return new VTResourceCheckService().GetResourceCheckVisaByTeamNum(teamCode);
        }

        /// <summary>
        /// 团某一类型资源的请款单，带资源名、结算方式与付款状态
        /// </summary>
        public List<VtResourceBalanceModel> SearchBalanceVisa(VtResourceBalanceModel model, string dictPath)
        {
            List<VtResourceBalanceModel> list;
            // The inner join drops requests whose ResourceCode matches no resource, and the
            // resource type filter goes through the joined resource.
            using (var db = DBTools.Open())
                list = db.Query<VtResourceBalanceModel>("select b.*, r.ResourcesName as ResourceName from VtResourceBalance b join HotResources r on r.ResourcesCode = b.ResourceCode where b.TeamNum = @TeamNum and r.ResourcesType = @ResourceType order by b.ResourceDrawCode", new { model.TeamNum, model.ResourceType }).ToList();
            var xml = new XMLTools(dictPath);
            foreach (var b in list)
            {
                // Settlement type and payment state codes become display text from the dictionary
                // at dictPath.
                b.BalancetypeValue = xml.GetDictionary("SuppliersSettlementType", b.BalanceType.ToString());
                b.DrawstateValue = xml.GetDictionary("BillableState", b.DrawState.ToString());
            }
            return list;
        }

        /// <summary>
        /// 团某资源的各项成本
        /// </summary>
        public List<VtResourceCheckModel> GetTeamResourceFixList(string teamCode, string resourceCode, string dictPath)
        {
            // Returns both fixed and extra rows for the team, including rows of cancelled orders.
            using (var db = DBTools.Open())
                return db.Query<VtResourceCheckModel>("select * from VtResourceCheck where TeamNum = @teamCode and ResourcesCode = @resourceCode order by Id", new { teamCode, resourceCode }).ToList();
        }

        /// <summary>
        /// 团里有某资源成本的订单，带该资源的成本合计（结算减扣减）与请款状态（都已请款时为 2）
        /// </summary>
        public List<VtOrdersModel> GetTeamOrderList(TeamGroupModel model, string dictPath, string resourceCode)
        {
            // A shared tail for the three subqueries, each tied to the outer order o.
            const string checks = " from VtResourceCheck c where c.OrdersCode = o.OrdersCode and c.ResourcesCode = @resourceCode";
            // For each order, TotalPayable sums (TotalPrice, else TotalPayable) minus TotalPocket;
            // for example 300 with no deduction plus 200 less 50 gives 450. IsGetMoney is the
            // minimum over the costs, so it is 2 only when every cost is requested. The exists
            // clause keeps only orders that hold this resource.
            using (var db = DBTools.Open())
                return db.Query<VtOrdersModel>("select o.*, @resourceCode as ResourcesCode, (select sum(coalesce(c.TotalPrice, c.TotalPayable) - coalesce(c.TotalPocket, 0))" + checks + ") as TotalPayable,"
                    + " (select min(c.IsGetMoney)" + checks + ") as IsGetMoney from VtOrders o where o.TeamNum = @TramNum and exists (select 1" + checks + ") order by o.OrdersId",
                    new { model.TramNum, resourceCode }).ToList();
        }

        /// <summary>
        /// 按订单请签证款：该订单此资源未请款的成本合为一张请款单，成本置为已请款；没有未请款的成本时不请款，返回 0
        /// </summary>
        public int VisaPay(VtResourceBalanceModel model, string dictPath)
        {
            List<VtResourceCheckModel> checks;
            using (var db = DBTools.Open())
                checks = db.Query<VtResourceCheckModel>("select * from VtResourceCheck where OrdersCode = @OrdersCode and ResourcesCode = @ResourceCode and IsGetMoney = 0 order by Id", new { model.OrdersCode, model.ResourceCode }).ToList();
            if (checks.Count == 0) return 0;
            model.ResourceDrawCode = DBTools.GetSeqNo("18");
            model.FinancingType = 1;
            model.FundType = 2;
            // Team and supplier come from the first cost. The check code stays empty because the
            // link to each cost is kept in the detail rows instead.
            model.TeamNum = checks[0].TeamNum;
            model.SupplierCode = checks[0].SupplierCode;
            model.SupplierName = checks[0].SupplierName;
            model.ResourceCheckCode = "";
            // An amount from the caller wins. Otherwise the sum is the same as in
            // GetTeamOrderList, such as 300 + (200 - 50) = 450, with no exchange-rate conversion.
            model.DrawMoney = model.DrawMoney ?? checks.Sum(c => (c.TotalPrice ?? c.TotalPayable) - (c.TotalPocket ?? 0));
            // A rate left at 0 is stored as 1.
            if (model.ExchangeRate == 0) model.ExchangeRate = 1;
            model.DrawState = 0;
            model.BalanceDate = model.DrawDate = DateTime.Now;
            model.CreatedBy = GlobalContext.Current.UserInfo.EmployeeId;
            new VTResourceBalanceService().Insert(model);
            var details = new VTResourceBalanceDetailService();
            var service = new VTResourceCheckService();
            // Each cost gets a detail row and is marked 2, so calling again for the same order and
            // resource finds nothing and returns 0.
            foreach (var c in checks)
            {
                details.Insert(new VtResourceBalanceDetailModel { ResourceDrawCode = model.ResourceDrawCode, OrdersCode = c.OrdersCode, ResourceCheckCode = c.ResourceCheckCode });
                c.IsGetMoney = 2;
                service.UpdateVtResourceById(c);
            }
            // Returns how many costs were merged into the single request.
            return checks.Count;
        }

        /// <summary>
        /// 给订单加非固定成本（如加急签）：OrdersCode 为逗号分隔的订单号，空时为团里未取消的各订单；
        /// 人数取自订单，应付为单价（TotalPayable）乘人数
        /// </summary>
        public int AddTeamResourceByOrders(VtResourceCheckModel model, string dictPath)
        {
            List<VtOrdersModel> orders;
            // Splits on ASCII comma, full-width comma and space, dropping empty entries, so "A1,
            // A2" gives A1 and A2. A null or blank string falls back to all uncancelled orders of
            // the team.
            var codes = (model.OrdersCode ?? "").Split(new[] { ',', '，', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Listed codes are still limited to this team, so codes from other teams are ignored;
            // listed orders are not filtered by state.
            using (var db = DBTools.Open())
                orders = codes.Length > 0
                    ? db.Query<VtOrdersModel>("select * from VtOrders where TeamNum = @TeamNum and OrdersCode in @codes order by OrdersId", new { model.TeamNum, codes }).ToList()
                    : db.Query<VtOrdersModel>("select * from VtOrders where TeamNum = @TeamNum and OrderState <> @Cancel order by OrdersId", new { model.TeamNum, Cancel = (int)OrderState.订单取消 }).ToList();
            // Each order gets its own extra cost through AddTeamResource, counting adults, seniors
            // and children. Example: unit 50 with 2 adults, 1 child and 0 seniors gives
            // TotalPayable 150, and TotalPrice starts at 150 as well.
            foreach (var o in orders)
                AddTeamResource(new VtResourceCheckModel
                {
                    OrdersCode = o.OrdersCode,
                    ResourcesCode = model.ResourcesCode,
                    AdultManNum = o.AdultNum,
                    OldManNum = o.OldNum,
                    ChildNum = o.ChildNum,
                    TotalPayable = model.TotalPayable * (o.AdultNum + o.OldNum + o.ChildNum)
                }, dictPath);
            // Returns the number of orders matched, each given one cost.
            return orders.Count;
        }

        /// <summary>
        /// 团的固定成本：团内各订单（未取消）的固定成本，没有时先按库存的资源建；再加领队的固定成本（签证）
        /// </summary>
        public List<VtResourceCheckModel> GetResourceFixList(string code, string dictPath)
        {
            List<string> orders;
            List<VtResourceCheckModel> leaders;
            using (var db = DBTools.Open())
            {
                orders = db.Query<string>("select OrdersCode from VtOrders where TeamNum = @code and OrderState <> @Cancel order by OrdersId", new { code, Cancel = (int)OrderState.订单取消 }).ToList();
                // Leader costs carry a TeamLeaderCode and are read by team, not through an order.
                leaders = db.Query<VtResourceCheckModel>("select * from VtResourceCheck where TeamNum = @code and TeamLeaderCode is not null and IsFixed = 1 order by Id", new { code }).ToList();
            }
            // GetOrderResourceList may insert fixed costs for each order before reading them. Its
            // extra rows are dropped by the IsFixed filter, and leader rows are appended last.
            return orders.SelectMany(o => GetOrderResourceList(o, dictPath)).Where(r => r.IsFixed == 1).Concat(leaders).ToList();
        }

        /// <summary>
        /// 团的非固定成本（附加成本）
        /// </summary>
        public List<VtResourceCheckModel> GetTeamResourceList(string code, string dictPath)
        {
            // Selected by team, so extra costs of cancelled orders are included.
            using (var db = DBTools.Open())
                return db.Query<VtResourceCheckModel>("select * from VtResourceCheck where TeamNum = @code and IsFixed = 2 order by ResourceCheckCode", new { code }).ToList();
        }

        /// <summary>
        /// 外购请款：有成本时同请款，没有时供应商取自资源
        /// </summary>
        public void OutResourceBalance(VtResourceBalanceModel model, string dictPath)
        {
            // With a check code this is a normal request tied to that cost: fund type 1, a detail
            // row, and the cost marked as requested.
            if (!string.IsNullOrEmpty(model.ResourceCheckCode))
            {
                AddResourceBalance(model, dictPath, 1);
                return;
            }
            // Without a check code the supplier comes from the resource, which must exist. No
            // detail row is written, no cost changes, and TeamNum and OrdersCode stay as the
            // caller set them.
            var res = GetHotResourcesByCode(model.ResourceCode);
            model.ResourceDrawCode = DBTools.GetSeqNo("18");
            model.ResourceCheckCode = "";
            model.FinancingType = 1;
            model.FundType = 1;
            model.SupplierCode = res.Supplier;
            model.SupplierName = res.SupplierName;
            model.DrawState = 0;
            model.BalanceDate = model.DrawDate = DateTime.Now;
            model.CreatedBy = GlobalContext.Current.UserInfo.EmployeeId;
            new VTResourceBalanceService().Insert(model);
        }

        /// <summary>
        /// 单团核算：团、订单、领队、人数、收入、成本与毛利；有效订单尚无固定成本时按库存的资源建
        /// </summary>
        public TeamCheckQModel GetTeamCheck(string code, string dictPath)
        {
            var xml = new XMLTools(dictPath);
            var q = new TeamCheckQModel();
            using (var db = DBTools.Open())
            {
                // A team missing from TeamGroup yields a placeholder that holds only the code, so
                // the rest still runs.
                q.TeamGroupModel = db.QueryFirstOrDefault<TeamGroupModel>(TeamSql + " where g.TramNum = @code", new { code }) ?? new TeamGroupModel { TramNum = code };
                // Every order of the team is read once, with the people total returned as text by
                // the cast.
                var orders = db.Query<VtOrdersModel>("select o.*, o.DistributorsName as DistributorName, o.LinkManName as MemberName, o.CreateByName as EmployeeName, cast(o.AdultNum + o.ChildNum + o.OldNum as char) as PeopleCount from VtOrders o where o.TeamNum = @code order by o.OrdersId", new { code }).ToList();
                // Orders are split in memory into active and cancelled lists; only the active list
                // feeds the totals.
                q.OrdersModelList = orders.Where(o => o.OrderState != (int)OrderState.Cancel).ToList();
                q.OrdersModelListCan = orders.Where(o => o.OrderState == (int)OrderState.Cancel).ToList();
            }
            // Creates missing fixed costs for active orders before anything reads them;
            // GetResourceFixList repeats the call, which then only reads.
            foreach (var o in q.OrdersModelList)
                GetOrderResourceList(o.OrdersCode, dictPath);
            var team = q.TeamGroupModel;
            team.DepartmentValue = xml.GetDictionary("LineDepartment", team.Department);
            // A null approval status is looked up as 0.
            team.ApprovalStatusValue = xml.GetDictionary("ApprovalStatus", (team.ApprovalStatus ?? 0).ToString());
            team.RouteTypeValue = xml.GetDictionary("LineClass", team.RouteType.ToString());
            q.TeamLeaderList = new TeamOPManagerService().GetTeamLeaderList(code, dictPath);
            q.TeamGroupDetailList = GetTeamGroupDetailList(code, dictPath);
            q.ResourceList = GetResourceFixList(code, dictPath);
            q.TeamResourceList = GetTeamResourceList(code, dictPath);

            // Leaders are counted separately and are not part of total_num.
            q.leader_num = q.TeamLeaderList.Count;
            q.user_num = q.OrdersModelList.Sum(o => o.AdultNum);
            q.children_num = q.OrdersModelList.Sum(o => o.ChildNum);
            q.old_num = q.OrdersModelList.Sum(o => o.OldNum);
            q.total_num = q.user_num + q.children_num + q.old_num;
            q.TotalAccounts = q.OrdersModelList.Sum(o => o.TotalAccounts);
            q.TotalPaid = q.OrdersModelList.Sum(o => o.TotalPaid ?? 0);
            q.NoTotalPaid = q.TotalAccounts - q.TotalPaid;
            // Team income adds every income line, positive or negative, to the order totals;
            // TeamTotalPaid takes only payments on orders.
            q.TeamTotalAccounts = q.TotalAccounts + q.TeamGroupDetailList.Sum(d => d.Money);
            q.TeamTotalPaid = q.TotalPaid;
            // Costs with CheckState 2 are left out of both payable and deduction.
            var costs = q.ResourceList.Concat(q.TeamResourceList).Where(c => c.CheckState != 2).ToList();
            // Each cost is converted with its own ExchangeRate, and the sum is rounded to 2
            // places.
            q.TeamTotalPayable = Math.Round(costs.Sum(c => (c.TotalPrice ?? c.TotalPayable) * c.ExchangeRate), 2);
            q.TeamTotalPocket = Math.Round(costs.Sum(c => (c.TotalPocket ?? 0) * c.ExchangeRate), 2);
            // Example: income 3000 with costs of 1000 at rate 1 and 200 at rate 6.5 gives payable
            // 2300; a deduction of 100 at rate 1 then gives gross 3000 - 2300 + 100 = 800.
            q.TeamGross = q.TeamTotalAccounts - q.TeamTotalPayable + q.TeamTotalPocket;
            // With the numbers above the rate is 800 / 3000 = 0.2667, and 4 people give 200 a
            // head. Zero income or zero people yields 0 instead of dividing.
            q.TotalRateGross = q.TeamTotalAccounts == 0 ? 0 : Math.Round(q.TeamGross / q.TeamTotalAccounts, 4);
            q.PeopleRateGross = q.total_num == 0 ? 0 : Math.Round(q.TeamGross / q.total_num, 2);
            return q;
        }

        /// <summary>
        /// 财务看的单团核算：订单带来源名称、团子订单的附加收入与扣减
        /// </summary>
        public TeamCheckQModel GetTeamCheckByFinance(string code, string dictPath)
        {
            // Starts from GetTeamCheck, so the same cost-building side effect applies.
            var q = GetTeamCheck(code, dictPath);
            var xml = new XMLTools(dictPath);
            foreach (var o in q.OrdersModelList)
            {
                // Example: an order with lines +200 and -50 gets AddInvoiceMoney 200 and
                // MinusMoney 50 (sign flipped), and its negative line names are joined with "、".
                var lines = q.TeamGroupDetailList.Where(d => d.OrdersCode == o.OrdersCode).ToList();
                o.OrderSourceName = xml.GetDictionary("OrderSource", o.OrderSource.ToString());
                o.AddInvoiceMoney = lines.Where(d => d.Money > 0).Sum(d => d.Money);
                o.MinusMoney = -lines.Where(d => d.Money < 0).Sum(d => d.Money);
                o.MinusOrderDetailName = string.Join("、", lines.Where(d => d.Money < 0).Select(d => d.DetailName));
            }
            // OrdersList refers to the same list object as OrdersModelList, so changes show in
            // both.
            q.OrdersList = q.OrdersModelList;
            q.TotalInvoice = q.TotalAccounts;
            // Team-level lines have no OrdersCode; the positive ones are added to the extra income
            // here.
            q.TotalInvoiceMoney = q.OrdersList.Sum(o => o.AddInvoiceMoney ?? 0) + q.TeamGroupDetailList.Where(d => string.IsNullOrEmpty(d.OrdersCode) && d.Money > 0).Sum(d => d.Money);
            q.Total = q.TotalInvoice + q.TotalInvoiceMoney;
            // Subtracting the negative team-level sum makes it positive. With the order above and
            // a team line of -30, TotalMinsMoney is 50 + 30 = 80.
            q.TotalMinsMoney = q.OrdersList.Sum(o => o.MinusMoney ?? 0) - q.TeamGroupDetailList.Where(d => string.IsNullOrEmpty(d.OrdersCode) && d.Money < 0).Sum(d => d.Money);
            return q;
        }

        /// <summary>
        /// 团的核算，未做过时为空
        /// </summary>
        public TeamCheckModel ExistTeamCheck(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<TeamCheckModel>("select * from TeamCheck where TeamNum = @code", new { code });
        }

        /// <summary>
        /// 做团的核算：核算号取自序列
        /// </summary>
        public int AddTeamCheck(TeamCheckQModel model)
        {
            var user = GlobalContext.Current.UserInfo;
            using (var db = DBTools.Open())
                return db.Execute("insert into TeamCheck (CheckCode, TeamNum, CreatedBy, CreatedByName, CreatedDate) values (@CheckCode, @TeamNum, @CreatedBy, @CreatedByName, @CreatedDate)",
                    new TeamCheckModel { CheckCode = DBTools.GetSeqNo("TC"), TeamNum = model.TeamGroupModel.TramNum, CreatedBy = user.EmployeeId, CreatedByName = user.Name, CreatedDate = DateTime.Now });
        }

        /// <summary>
        /// 核算的审核记录
        /// </summary>
        public List<TeamCheckRemarksModel> GetTeamCheckRemarks(string checkCode, string dictPath)
        {
            var xml = new XMLTools(dictPath);
            using (var db = DBTools.Open())
            {
                var list = db.Query<TeamCheckRemarksModel>("select * from TeamCheckRemarks where CheckCode = @checkCode order by Id", new { checkCode }).ToList();
                foreach (var r in list)
                {
                    r.ApprovalStatusValue = xml.GetDictionary("ApprovalStatus", r.ApprovalStatus.ToString());
                    // A null BackReasons keeps the text null instead of looking it up.
                    r.BackReasonsValue = r.BackReasons == null ? null : xml.GetDictionary("BackReasons", r.BackReasons.ToString());
                }
                return list;
            }
        }

        /// <summary>
        /// 改团的审核状态（团仍在改前的状态时），记一条审核记录；审核通过时记审核人
        /// </summary>
        public int UpdateTeamGroupState(TeamGroupModel model, string dictPath, string remark, string teamCheckCode, int? backReasons)
        {
            var user = GlobalContext.Current.UserInfo;
            using (var db = DBTools.Open())
            {
                // Works as compare-and-set. When ApprovalStatusAgo is given, the update applies
                // only while the team still has that status, so a caller working from an old
                // status changes nothing; null skips the check. CheckName becomes the current user
                // only when the new status is 2.
                var n = db.Execute("update TeamGroup set ApprovalStatus = @ApprovalStatus, CheckName = case when @ApprovalStatus = 2 then @name else CheckName end where TramNum = @TramNum and (@ApprovalStatusAgo is null or ApprovalStatus = @ApprovalStatusAgo)",
                    new { model.ApprovalStatus, model.TramNum, model.ApprovalStatusAgo, name = user.Name });
                // The record is written only when a team row changed, and a null status is
                // recorded as 0.
                if (n > 0)
                    db.Execute("insert into TeamCheckRemarks (CheckCode, TeamNum, ApprovalStatus, BackReasons, Remark, CreatedByName, CreatedDate) values (@CheckCode, @TeamNum, @ApprovalStatus, @BackReasons, @Remark, @CreatedByName, @CreatedDate)",
                        new TeamCheckRemarksModel { CheckCode = teamCheckCode, TeamNum = model.TramNum, ApprovalStatus = model.ApprovalStatus ?? 0, BackReasons = backReasons, Remark = remark, CreatedByName = user.Name, CreatedDate = DateTime.Now });
                // Returns 0 when the team is unknown or its status had already moved on.
                return n;
            }
        }

        /// <summary>
        /// 核算列表：团号、产品、线路类别、审核状态、出团日期起止；产品类型；产品经理只看已提交的
        /// </summary>
        public PagedList<TeamGroupModel> GetTeamCheckList(TeamGroupModel model, int pagedIndex, int pagedSize, string dictPath)
        {
            // Each filter is off when its value is null, or empty for text, or 0 for RouteType.
            // Text filters match anywhere in the field.
            var sql = TeamSql + " where (@TramNum is null or @TramNum = '' or g.TramNum like concat('%', @TramNum, '%'))"
                + " and (@ProductName is null or @ProductName = '' or g.ProductName like concat('%', @ProductName, '%'))"
                + " and (@RouteType = 0 or g.RouteType = @RouteType)"
                + " and (@ApprovalStatus is null or g.ApprovalStatus = @ApprovalStatus)"
                + " and (@ProductType is null or i.ProductType = @ProductType)"
                + " and (@IsProductManage is null or g.ApprovalStatus between 1 and 3)"
                + " and (@LeaveDate is null or g.LeaveDate = @LeaveDate)";
            // Sorted by newest departure first, then by team code; DBTools.QueryPaged does the
            // paging.
            var list = DBTools.QueryPaged<TeamGroupModel>(sql, new { model.TramNum, model.ProductName, model.RouteType, model.ApprovalStatus, model.ProductType, model.IsProductManage, model.LeaveDate }, "g.LeaveDate desc, g.TramNum", pagedIndex, pagedSize);
            var xml = new XMLTools(dictPath);
            foreach (var t in list)
            {
                // Only the page's rows get display text looked up.
                t.ApprovalStatusValue = xml.GetDictionary("ApprovalStatus", (t.ApprovalStatus ?? 0).ToString());
                t.RouteTypeValue = xml.GetDictionary("LineClass", t.RouteType.ToString());
            }
            return list;
        }

        /// <summary>
        /// 核算已打印
        /// </summary>
        public int UpdatePrint(string code)
        {
            using (var db = DBTools.Open())
                return db.Execute("update TeamGroup set IsPrint = 1 where TramNum = @code", new { code });
        }

        /// <summary>
        /// 团子订单（收入），带类别名
        /// </summary>
        public List<TeamGroupDetailModel> GetTeamGroupDetailList(string code, string dictPath)
        {
            var xml = new XMLTools(dictPath);
            using (var db = DBTools.Open())
            {
                var list = db.Query<TeamGroupDetailModel>("select * from TeamGroupDetail where TeamNum = @code order by Id", new { code }).ToList();
                list.ForEach(d => d.DetailTypeValue = xml.GetDictionary("TeamOrderType", d.DetailType.ToString()));
                return list;
            }
        }

        public int AddTeamGroupDetail(TeamGroupDetailModel model, string dictPath)
        {
            // Code and creation time are always set here, overwriting caller values.
            model.DetailCode = DBTools.GetSeqNo("GD");
            model.CreateDate = DateTime.Now;
            using (var db = DBTools.Open())
                return db.Execute("insert into TeamGroupDetail (DetailCode, TeamNum, OrdersCode, DetailType, DetailName, Money, Remark, CreateDate) values (@DetailCode, @TeamNum, @OrdersCode, @DetailType, @DetailName, @Money, @Remark, @CreateDate)", model);
        }

        public int DeleteTeamGroupDetail(string code, string dictPath)
        {
            // Deletes by DetailCode and returns 0 for an unknown code.
            using (var db = DBTools.Open())
                return db.Execute("delete from TeamGroupDetail where DetailCode = @code", new { code });
        }

        /// <summary>
        /// 团在某资源（机票）上的成本
        /// </summary>
        public List<VtResourceCheckModel> GetResourceCheckTicketModelByOrder(string teamCode, string dictPath, string resourceCode)
        {
            // Returns both fixed and extra rows for the resource, with type and currency display
            // text.
            return TeamCosts("TeamNum = @teamCode and ResourcesCode = @resourceCode", new { teamCode, resourceCode }, dictPath);
        }

        /// <summary>
        /// 团的订单，按分销商与订单来源
        /// </summary>
        public List<VtOrdersModel> GetOrdersListBySupplier(string teamCode, string distributorCode, int? orderSource, string dictPath)
        {
            var xml = new XMLTools(dictPath);
            using (var db = DBTools.Open())
            {
                // Cancelled orders are included. An empty or null distributor code and a null
                // source both mean no filter.
                var list = db.Query<VtOrdersModel>("select o.*, o.DistributorsName as DistributorName, cast(o.AdultNum + o.ChildNum + o.OldNum as char) as PeopleCount from VtOrders o where o.TeamNum = @teamCode and (@distributorCode is null or @distributorCode = '' or o.DistributorCode = @distributorCode) and (@orderSource is null or o.OrderSource = @orderSource) order by o.OrdersId", new { teamCode, distributorCode, orderSource }).ToList();
                list.ForEach(o => o.OrderSourceName = xml.GetDictionary("OrderSource", o.OrderSource.ToString()));
                return list;
            }
        }

        /// <summary>
        /// The left join keeps teams whose product is missing, with TravelDays and Department null;
        /// GetTeamCheck and GetTeamCheckList append their own where clause.
        /// </summary>
        const string TeamSql = "select g.*, i.TravelDays, i.Department from TeamGroup g left join HotInformation i on i.InformationCode = g.ProductCode";

        /// <summary>
        /// The where text is pasted into the SQL as is, while values are bound through param.
        /// </summary>
        List<VtResourceCheckModel> TeamCosts(string where, object param, string dictPath)
        {
            var xml = new XMLTools(dictPath);
            using (var db = DBTools.Open())
            {
                var list = db.Query<VtResourceCheckModel>("select * from VtResourceCheck where " + where + " order by Id", param).ToList();
                foreach (var c in list)
                {
                    // Type and currency codes become display text from the dictionary at dictPath.
                    c.ResourcesTypeValue = xml.GetDictionary("ResourcesType", c.ResourcesType.ToString());
                    c.CurrencyValue = xml.GetDictionary("ResourcesCurrencyType", c.Currency.ToString());
                }
                return list;
            }
        }

    }
}
