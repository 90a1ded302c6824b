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
            using (var db = DBTools.Open())
                return db.Query<VtResourceBalanceModel>("select * from VtResourceBalance where OrdersCode = @code order by ResourceDrawCode", new { code }).ToList();
        }

        public int Insert(VtResourceBalanceModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("insert into VtResourceBalance (ResourceDrawCode, FinancingType, FundType, OrdersCode, OrdersDetailCode, OrderSource, TeamNum, SupplierCode, SupplierName, BalanceType, BalanceDate, DrawMoney, DrawState, CreatedBy, DrawDate, ResourceCode, ResourceCheckCode, ExchangeRate, isTicket, isFix) values (@ResourceDrawCode, @FinancingType, @FundType, @OrdersCode, @OrdersDetailCode, @OrderSource, @TeamNum, @SupplierCode, @SupplierName, @BalanceType, @BalanceDate, @DrawMoney, @DrawState, @CreatedBy, @DrawDate, @ResourceCode, @ResourceCheckCode, @ExchangeRate, @isTicket, @isFix)", model);
        }
    

        /// <summary>
        /// 团某资源的请款单
        /// </summary>
        public List<VtResourceBalanceModel> GetPayoutListTeam(string teamNum, string resourceCode)
        {
            using (var db = DBTools.Open())
                return db.Query<VtResourceBalanceModel>("select * from VtResourceBalance where TeamNum = @teamNum and ResourceCode = @resourceCode order by ResourceDrawCode", new { teamNum, resourceCode }).ToList();
        }
    }
}
