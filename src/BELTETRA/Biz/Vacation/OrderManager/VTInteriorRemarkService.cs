/*
 * Reads and adds the internal remarks of an order in VtInteriorRemark.
 */
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.OrderManager
{
    /// <summary>
    /// 订单内部备注
    /// </summary>
    public class VTInteriorRemarkService
    {
        /// <summary>
        /// 订单的内部备注，新的在前
        /// </summary>
        public List<VtInteriorRemarkModel> GetProductBaseInfoByCode(VtInteriorRemarkModel model)
        {
            // Only OrdersCode of the passed model is used; returns an empty list when the order
            // has no remarks.
            using (var db = DBTools.Open())
                return db.Query<VtInteriorRemarkModel>("select * from VtInteriorRemark where OrdersCode = @OrdersCode order by Id desc", new { model.OrdersCode }).ToList();
        }

        public int AddVTInteriorRemark(VtInteriorRemarkModel model)
        {
            // Operator and date are written exactly as set on the model;
            // B2BOrderManageService.AddVtInteriorRemark fills them before calling.
            using (var db = DBTools.Open())
                return db.Execute("insert into VtInteriorRemark (OrdersCode, OperateContent, OperateMan, OperateManName, OperateDate) values (@OrdersCode, @OperateContent, @OperateMan, @OperateManName, @OperateDate)", model);
        }
    }
}
