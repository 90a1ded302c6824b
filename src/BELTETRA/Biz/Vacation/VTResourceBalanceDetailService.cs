using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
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
    }
}
