/*
 * Fetches order attachment rows from VtOrdersFile, either one by FileId or all rows of an order.
 */
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.OrderManager
{
    /// <summary>
    /// 订单附件
    /// </summary>
    public class VTOrdersFileService
    {
        public VtOrdersFileModel GetModelByFileID(long id)
        {
            // Returns null when no row has the id.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtOrdersFileModel>("select * from VtOrdersFile where FileId = @id", new { id });
        }

        public List<VtOrdersFileModel> GetVtOrdersFileInfo(string code)
        {
            // Ordered by FileId ascending; returns an empty list when the order has no
            // attachments.
            using (var db = DBTools.Open())
                return db.Query<VtOrdersFileModel>("select * from VtOrdersFile where OrdersCode = @code order by FileId", new { code }).ToList();
        }
    }
}
