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
