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
                if (db.ExecuteScalar<int>("select count(*) from VtResourceCheck where OrdersCode = @code and IsFixed = 1", new { code }) == 0)
                {
                    var order = db.QueryFirstOrDefault<VtOrdersModel>("select * from VtOrders where OrdersCode = @code", new { code });
                    if (order != null)
                    {
                        var resources = db.Query<HotResourcesModel>("select r.*, s.SupplierName from HotQuota q join HotQuotaResources qr on qr.QuotaCode = q.QuotaCode join HotResources r on r.ResourcesCode = qr.ResourcesCode left join CrmSupplier s on s.SupplierCode = r.Supplier where q.InformationNum = @InformationCode and q.ChannelsCode = @ChannelsCode and q.Dates = @LeaveDate order by r.ResourcesCode",
                            new { order.InformationCode, order.ChannelsCode, order.LeaveDate }).ToList();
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
                            IsFixed = 1,
                            AdultManNum = order.AdultNum,
                            OldManNum = order.OldNum,
                            ChildNum = order.ChildNum,
                            TotalPayable = r.ReservePrice * order.AdultNum + (r.ChildrenPrice ?? r.ReservePrice) * order.ChildNum + (r.OldManPrice ?? r.ReservePrice) * order.OldNum
                        }).ToList();
                        list.ForEach(m => m.TotalPrice = m.TotalPayable);
                        if (list.Count > 0) new VTResourceCheckService().AddVtResource(list);
                    }
                }
                return db.Query<VtResourceCheckModel>("select * from VtResourceCheck where OrdersCode = @code order by IsFixed, ResourceCheckCode", new { code }).ToList();
            }
        }

        /// <summary>
        /// 改固定成本
        /// </summary>
        public int UpdateResourceCheck(VtResourceCheckModel model, string dictPath)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtResourceCheck set TotalPrice = @TotalPrice, TotalPocket = @TotalPocket where ResourceCheckCode = @ResourceCheckCode", new { model.TotalPrice, model.TotalPocket, model.ResourceCheckCode });
        }

        /// <summary>
        /// 批量改固定成本：与该审核同订单同资源的固定成本
        /// </summary>
        public int UpdateResourceCheckBatch(VtResourceCheckModel model, string dictPath)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtResourceCheck c join VtResourceCheck k on k.OrdersCode = c.OrdersCode and k.ResourcesCode = c.ResourcesCode set c.TotalPrice = @TotalPrice, c.TotalPocket = @TotalPocket where k.ResourceCheckCode = @ResourceCheckCode and c.IsFixed = 1", new { model.TotalPrice, model.TotalPocket, model.ResourceCheckCode });
        }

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
            using (var db = DBTools.Open())
                return db.Query<SysDictionary>("select ResourcesCode as `Key`, ResourcesName as Value from HotResources where ResourcesType = @type and IsValid = 2 order by ResourcesName", new { type }).ToList();
        }

        /// <summary>
        /// 资源审核的请款记录
        /// </summary>
        public List<VtResourceBalanceModel> SerachResourceBalance(string teamCode, string dictPath, string resourceCode, string resourceCheckCode)
        {
            using (var db = DBTools.Open())
                return db.Query<VtResourceBalanceModel>("select * from VtResourceBalance where (@teamCode is null or TeamNum = @teamCode) and (@resourceCode is null or ResourceCode = @resourceCode) and ResourceCheckCode = @resourceCheckCode order by ResourceDrawCode", new { teamCode, resourceCode, resourceCheckCode }).ToList();
        }

        public List<VtResourceBalanceModel> SerachResourceBalanceSupply(string teamCode, string dictPath, string resourceCode, string resourceCheckCode)
        {
            return SerachResourceBalance(teamCode, dictPath, resourceCode, resourceCheckCode);
        }

        /// <summary>
        /// 请款：单号取自序列，供应商与订单取自资源审核
        /// </summary>
        public void AddResourceBalance(VtResourceBalanceModel model, string dictPath, int fundType)
        {
            var check = new VTResourceCheckService().GetResourceCheck(model.ResourceCheckCode);
            model.ResourceDrawCode = DBTools.GetSeqNo("18");
            model.FinancingType = 1;
            model.FundType = fundType;
            model.OrdersCode = check.OrdersCode;
            model.TeamNum = check.TeamNum;
            model.SupplierCode = check.SupplierCode;
            model.SupplierName = check.SupplierName;
            model.ResourceCode = check.ResourcesCode;
            model.DrawState = 0;
            model.BalanceDate = model.DrawDate = DateTime.Now;
            model.CreatedBy = GlobalContext.Current.UserInfo.EmployeeId;
            new VTResourceBalanceService().Insert(model);
            new VTResourceBalanceDetailService().Insert(new VtResourceBalanceDetailModel { OrdersCode = check.OrdersCode, ResourceCheckCode = check.ResourceCheckCode, ResourceDrawCode = model.ResourceDrawCode });
            new VTResourceCheckService().UpdateVtResourceCheckBlau(new VtResourceCheckModel { ResourceCheckCode = check.ResourceCheckCode, IsGetMoney = 2 });
        }

        /// <summary>
        /// 加非固定成本
        /// </summary>
        public void AddTeamResource(VtResourceCheckModel model, string dictPath)
        {
            var res = GetHotResourcesByCode(model.ResourcesCode);
            using (var db = DBTools.Open())
            {
                var order = db.QueryFirstOrDefault<VtOrdersModel>("select * from VtOrders where OrdersCode = @OrdersCode", new { model.OrdersCode });
                model.TeamNum = order.TeamNum;
            }
            model.ResourceCheckCode = DBTools.GetSeqNo("17");
            model.ResourcesName = res.ResourcesName;
            model.ResourcesType = res.ResourcesType;
            model.SupplierCode = res.Supplier;
            model.SupplierName = res.SupplierName;
            model.IsFixed = 2;
            model.TotalPrice = model.TotalPrice ?? model.TotalPayable;
            new VTResourceCheckService().AddVtResource(new List<VtResourceCheckModel> { model });
        }

        /// <summary>
        /// 资源审核是否已请款
        /// </summary>
        public bool ExitResourceBalance(string code)
        {
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from VtResourceBalance where ResourceCheckCode = @code", new { code }) > 0;
        }

        public int DeleteTeamResource(string code, string dictPath)
        {
            using (var db = DBTools.Open())
                return db.Execute("delete from VtResourceCheck where ResourceCheckCode = @code and IsFixed = 2", new { code });
        }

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
            AddResourceBalance(model, dictPath, fundType ?? 1);
        }

        /// <summary>
        /// 团的签证成本：团内订单尚无成本时先按库存的资源建固定成本
        /// </summary>
        public List<VtResourceCheckModel> GetOrderVisaByTeamNum(string teamCode)
        {
            List<string> orders;
            using (var db = DBTools.Open())
                orders = db.Query<string>("select OrdersCode from VtOrders where TeamNum = @teamCode and OrderState <> @Cancel order by OrdersId", new { teamCode, Cancel = (int)OrderState.订单取消 }).ToList();
            orders.ForEach(o => GetOrderResourceList(o, null));
            return new VTResourceCheckService().GetResourceCheckVisaByTeamNum(teamCode);
        }

        /// <summary>
        /// 团某一类型资源的请款单，带资源名、结算方式与付款状态
        /// </summary>
        public List<VtResourceBalanceModel> SerachBalanceVisa(VtResourceBalanceModel model, string dictPath)
        {
            List<VtResourceBalanceModel> list;
            using (var db = DBTools.Open())
                list = db.Query<VtResourceBalanceModel>("select b.*, r.ResourcesName as ResourceName from VtResourceBalance b join HotResources r on r.ResourcesCode = b.ResourceCode where b.TeamNum = @TeamNum and r.ResourcesType = @ResourceType order by b.ResourceDrawCode", new { model.TeamNum, model.ResourceType }).ToList();
            var xml = new XMLTools(dictPath);
            foreach (var b in list)
            {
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
            using (var db = DBTools.Open())
                return db.Query<VtResourceCheckModel>("select * from VtResourceCheck where TeamNum = @teamCode and ResourcesCode = @resourceCode order by Id", new { teamCode, resourceCode }).ToList();
        }

        /// <summary>
        /// 团里有某资源成本的订单，带该资源的成本合计（结算减扣减）与请款状态（都已请款时为 2）
        /// </summary>
        public List<VtOrdersModel> GetTeamOrderList(TeamGroupModel model, string dictPath, string resourceCode)
        {
            const string checks = " from VtResourceCheck c where c.OrdersCode = o.OrdersCode and c.ResourcesCode = @resourceCode";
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
            model.TeamNum = checks[0].TeamNum;
            model.SupplierCode = checks[0].SupplierCode;
            model.SupplierName = checks[0].SupplierName;
            model.ResourceCheckCode = "";
            model.DrawMoney = model.DrawMoney ?? checks.Sum(c => (c.TotalPrice ?? c.TotalPayable) - (c.TotalPocket ?? 0));
            if (model.ExchangeRate == 0) model.ExchangeRate = 1;
            model.DrawState = 0;
            model.BalanceDate = model.DrawDate = DateTime.Now;
            model.CreatedBy = GlobalContext.Current.UserInfo.EmployeeId;
            new VTResourceBalanceService().Insert(model);
            var details = new VTResourceBalanceDetailService();
            var service = new VTResourceCheckService();
            foreach (var c in checks)
            {
                details.Insert(new VtResourceBalanceDetailModel { ResourceDrawCode = model.ResourceDrawCode, OrdersCode = c.OrdersCode, ResourceCheckCode = c.ResourceCheckCode });
                c.IsGetMoney = 2;
                service.UpdateVtResourceById(c);
            }
            return checks.Count;
        }

        /// <summary>
        /// 给订单加非固定成本（如加急签）：OrdersCode 为逗号分隔的订单号，空时为团里未取消的各订单；
        /// 人数取自订单，应付为单价（TotalPayable）乘人数
        /// </summary>
        public int AddTeamResourceByOrders(VtResourceCheckModel model, string dictPath)
        {
            List<VtOrdersModel> orders;
            var codes = (model.OrdersCode ?? "").Split(new[] { ',', '，', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            using (var db = DBTools.Open())
                orders = codes.Length > 0
                    ? db.Query<VtOrdersModel>("select * from VtOrders where TeamNum = @TeamNum and OrdersCode in @codes order by OrdersId", new { model.TeamNum, codes }).ToList()
                    : db.Query<VtOrdersModel>("select * from VtOrders where TeamNum = @TeamNum and OrderState <> @Cancel order by OrdersId", new { model.TeamNum, Cancel = (int)OrderState.订单取消 }).ToList();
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
            return orders.Count;
        }

        /// <summary>
        /// 团的固定成本：团内各订单（未取消）的固定成本，没有时先按库存的资源建
        /// </summary>
        public List<VtResourceCheckModel> GetResourceFixList(string code, string dictPath)
        {
            List<string> orders;
            using (var db = DBTools.Open())
                orders = db.Query<string>("select OrdersCode from VtOrders where TeamNum = @code and OrderState <> @Cancel order by OrdersId", new { code, Cancel = (int)OrderState.订单取消 }).ToList();
            return orders.SelectMany(o => GetOrderResourceList(o, dictPath)).Where(r => r.IsFixed == 1).ToList();
        }

        /// <summary>
        /// 团的非固定成本（附加成本）
        /// </summary>
        public List<VtResourceCheckModel> GetTeamResourceList(string code, string dictPath)
        {
            using (var db = DBTools.Open())
                return db.Query<VtResourceCheckModel>("select * from VtResourceCheck where TeamNum = @code and IsFixed = 2 order by ResourceCheckCode", new { code }).ToList();
        }
    }
}
