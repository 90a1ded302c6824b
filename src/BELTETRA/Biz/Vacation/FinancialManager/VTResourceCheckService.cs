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
            using (var db = DBTools.Open())
                return db.Query<VtResourceCheckModel>("select * from VtResourceCheck where OrdersCode = @code order by Id", new { code }).ToList();
        }

        /// <summary>
        /// 订单取消：其资源核对记录置为订单取消
        /// </summary>
        public int UpdateByOrderCode(string code)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtResourceCheck set CheckState = 2 where OrdersCode = @code", new { code });
        }

        public VtResourceCheckModel GetResourceCheck(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtResourceCheckModel>("select * from VtResourceCheck where ResourceCheckCode = @code", new { code });
        }

        /// <summary>
        /// 更新请款状态
        /// </summary>
        public int UpdateVtResourceCheckBlau(VtResourceCheckModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtResourceCheck set IsGetMoney = @IsGetMoney where ResourceCheckCode = @ResourceCheckCode", new { model.IsGetMoney, model.ResourceCheckCode });
        }

        public int AddVtResource(List<VtResourceCheckModel> list)
        {
            using (var db = DBTools.Open())
                return db.Execute(InsertSql, list.Select(m => { m.CreateDate = DateTime.Now; return m; }));
        }

        internal const string InsertSql = "insert into VtResourceCheck (ResourceCheckCode, OrdersCode, TeamNum, ResourcesCode, ResourcesName, ResourcesType, SupplierCode, SupplierName, IsFixed, AdultManNum, OldManNum, ChildNum, TotalPayable, TotalPrice, TotalPocket, IsGetMoney, CreateDate) values (@ResourceCheckCode, @OrdersCode, @TeamNum, @ResourcesCode, @ResourcesName, @ResourcesType, @SupplierCode, @SupplierName, @IsFixed, @AdultManNum, @OldManNum, @ChildNum, @TotalPayable, @TotalPrice, @TotalPocket, @IsGetMoney, @CreateDate)";
    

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
        /// 团某一签证资源的成本
        /// </summary>
        public List<VtResourceCheckModel> GetResourceCheckVisaByTeamNum(string teamNum, string resourceCode)
        {
            using (var db = DBTools.Open())
                return db.Query<VtResourceCheckModel>(VisaSql + " and ResourcesCode = @resourceCode order by Id", new { teamNum, resourceCode }).ToList();
        }

        /// <summary>
        /// 资源审核带资源币种；type 为 1 时 code 是团号，否则是订单号
        /// </summary>
        public List<VtResourceCheckModel> GetResourceCheckModelByOrder(string code, int type)
        {
            using (var db = DBTools.Open())
                return db.Query<VtResourceCheckModel>("select c.*, r.CurrencyType as Currency from VtResourceCheck c left join HotResources r on r.ResourcesCode = c.ResourcesCode where (case when @type = 1 then c.TeamNum else c.OrdersCode end) = @code order by c.Id", new { code, type }).ToList();
        }

        public int UpdateVtResourceById(VtResourceCheckModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtResourceCheck set TotalPrice = @TotalPrice, TotalPocket = @TotalPocket, IsGetMoney = @IsGetMoney, CheckState = @CheckState where Id = @Id", new { model.TotalPrice, model.TotalPocket, model.IsGetMoney, model.CheckState, model.Id });
        }

        /// <summary>
        /// 团的某类成本：固定与否、币种、资源类型（订单取消的不算）
        /// </summary>
        public List<VtResourceCheckModel> GetResourceCheckByTeam(string teamCode, int isFixed, int currency, int resourcesType)
        {
            using (var db = DBTools.Open())
                return db.Query<VtResourceCheckModel>("select * from VtResourceCheck where TeamNum = @teamCode and IsFixed = @isFixed and Currency = @currency and ResourcesType = @resourcesType and CheckState <> 2 order by Id", new { teamCode, isFixed, currency, resourcesType }).ToList();
        }
    }
}
