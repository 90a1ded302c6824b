using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Biz.Vacation.FinancialManager;
using BELTETRA.Biz.Vacation.FinancialManager.MangerService;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;
using BELTETRA.NewModels.QModel.Vacation.GroupQModel;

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
        /// 单团核算：团、团的成本与收支合计
        /// </summary>
        public TeamCheckQModel GetTeamCheck(string teamNum, string dictPath)
        {
            var model = new TeamCheckQModel();
            using (var db = DBTools.Open())
            {
                model.TeamGroupModel = db.QueryFirstOrDefault<TeamGroupModel>("select * from TeamGroup where TramNum = @teamNum", new { teamNum });
                model.ResourceList = db.Query<VtResourceCheckModel>("select * from VtResourceCheck where TeamNum = @teamNum and CheckState <> 2 order by Id", new { teamNum }).ToList();
                model.TeamTotalAccounts = db.ExecuteScalar<decimal>("select coalesce(sum(TotalAccounts), 0) from VtOrders where TeamNum = @teamNum", new { teamNum });
                model.TeamTotalPaid = db.ExecuteScalar<decimal>("select coalesce(sum(TotalPaid), 0) from VtOrders where TeamNum = @teamNum", new { teamNum });
            }
            model.TeamTotalPayable = model.ResourceList.Sum(m => m.TotalPayable);
            model.TeamTotalPocket = model.ResourceList.Sum(m => m.TotalPocket ?? 0);
            return model;
        }

        public TeamCheckModel ExitTeamCheck(string teamNum)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<TeamCheckModel>("select * from TeamCheck where TeamNum = @teamNum", new { teamNum });
        }

        public int AddTeamCheck(TeamCheckQModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("insert into TeamCheck (CheckCode, TeamNum, CreateDate) values (@CheckCode, @TeamNum, now())", new { CheckCode = DBTools.GetSeqNo("TC"), TeamNum = model.TeamGroupModel.TramNum });
        }

        public List<TeamCheckRemarksModel> GetTeamCheckRemarks(string checkCode, string dictPath)
        {
            using (var db = DBTools.Open())
                return db.Query<TeamCheckRemarksModel>("select * from TeamCheckRemarks where CheckCode = @checkCode order by CreateDate", new { checkCode }).ToList();
        }
    }
}
