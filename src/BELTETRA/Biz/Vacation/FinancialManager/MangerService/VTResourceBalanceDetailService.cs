/*
 * Records and reads the links between a supplier payment request (ResourceDrawCode) and the
 * resource-check rows it settles, one row per check.
 * VTResourceCheckService.GetCheckListGroupNoPageByResourceDrawCode joins through these rows to
 * list a request's costs.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;
using System.Collections.Generic;
using System.Linq;

namespace BELTETRA.Biz.Vacation.FinancialManager.MangerService
{
    /// <summary>
    /// 请款单所结算的资源审核
    /// </summary>
    public class VTResourceBalanceDetailService
    {
        public int Insert(VtResourceBalanceDetailModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("insert into VtResourceBalanceDetail (ResourceDrawCode, OrdersCode, ResourceCheckCode) values (@ResourceDrawCode, @OrdersCode, @ResourceCheckCode)", model);
        }

        /// <summary>
        /// 请款单结算的资源审核
        /// </summary>
        public IList<VtResourceBalanceDetailModel> GetList(string code)
        {
            // Rows come back in insertion order (by Id); an unknown request code yields an empty
            // list.
            using (var db = DBTools.Open())
                return db.Query<VtResourceBalanceDetailModel>("select * from VtResourceBalanceDetail where ResourceDrawCode = @code order by Id", new { code }).ToList();
        }
    }
}
