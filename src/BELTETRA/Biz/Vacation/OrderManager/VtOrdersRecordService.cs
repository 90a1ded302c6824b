/*
 * Writes and reads the processing history of orders in VtOrdersRecord. InsertOrdersRecord stamps
 * the current user and time itself, while AddOrderRecord stores a record the caller built,
 * including OperateIp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.OrderManager
{
    /// <summary>
    /// 订单处理记录
    /// </summary>
    public class VtOrdersRecordService
    {
        /// <summary>
        /// 以当前员工记一条处理记录
        /// </summary>
        public int InsertOrdersRecord(string code, int operateType, string content)
        {
            // Needs a current user in GlobalContext. The record gets that employee's id and name
            // and no IP.
            var user = GlobalContext.Current.UserInfo;
            var model = new VtOrdersRecordModel { OrdersCode = code, OperateType = operateType, OperateContent = content, OperateId = user.EmployeeId, OperateName = user.Name, OperateDate = DateTime.Now };
            using (var db = DBTools.Open())
                return db.Execute("insert into VtOrdersRecord (OrdersCode, OperateType, OperateContent, OperateId, OperateName, OperateDate) values (@OrdersCode, @OperateType, @OperateContent, @OperateId, @OperateName, @OperateDate)", model);
        }

        /// <summary>
        /// 订单的处理记录，先记的在前
        /// </summary>
        public List<VtOrdersRecordModel> GetListByOrderCode(string code)
        {
            // Oldest first here, while B2BOrderManageService pages the same rows newest first.
            using (var db = DBTools.Open())
                return db.Query<VtOrdersRecordModel>("select * from VtOrdersRecord where OrdersCode = @code order by Id", new { code }).ToList();
        }

        public int AddOrderRecord(VtOrdersRecordModel model)
        {
            // Operator, time and IP are taken from the model as given.
            using (var db = DBTools.Open())
                return db.Execute("insert into VtOrdersRecord (OrdersCode, OperateType, OperateContent, OperateId, OperateName, OperateDate, OperateIp) values (@OrdersCode, @OperateType, @OperateContent, @OperateId, @OperateName, @OperateDate, @OperateIp)", model);
        }
    }
}
