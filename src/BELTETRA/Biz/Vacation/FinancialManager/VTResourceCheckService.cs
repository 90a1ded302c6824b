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
    }
}
