using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.ManagerService
{
    /// <summary>
    /// 保险与单笔缴款到账
    /// </summary>
    public class InsuranceManageService
    {
        /// <summary>
        /// 缴款单确认到账：状态为已确认收款，其收款到账
        /// </summary>
        public int UpdateDaoZhangStatu(VtPayInModel model)
        {
            using (var db = DBTools.Open())
            {
                db.Execute("update VtProceedsRefund set IsReceive = 1 where ProceedsRefundCode in (select ProceedsRefundCode from VtOrdersPayIn where PayInCode = @PayInCode and State <> 3)", model);
                return db.Execute("update VtPayIn set PayInState = 1 where PayInCode = @PayInCode", model);
            }
        }
    }
}
