using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.FinancialManager
{
    /// <summary>
    /// 订单已开发票
    /// </summary>
    public class VtInvoiceDetailService
    {
        public List<VtInvoiceDetailModel> GetInvoiceListByCode(string code)
        {
            using (var db = DBTools.Open())
                return db.Query<VtInvoiceDetailModel>("select * from VtInvoiceDetail where OrdersCode = @code order by Id", new { code }).ToList();
        }
    }
}
