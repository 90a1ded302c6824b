/*
 * Removes pay-in item rows from VtOrdersPayIn, either by item Id or by the receipt they carry.
 * When removing by receipt, it also recalculates each affected pay-in sheet on the same connection
 * through SinglePayInManageService.Refresh.
 */
using System.Linq;
using BELTETRA.Core;
using Dapper;

namespace BELTETRA.Biz.Vacation.FinancialManager
{
    /// <summary>
    /// 收款单分项
    /// </summary>
    public class VTOrdersPayInService
    {
        /// <summary>
        /// 删除分项（按分项 Id）
        /// </summary>
        public void DeleteForOrdersPayinCode(string[] ordersPayInCodes)
        {
            // Despite the parameter name, the array holds item Ids, which Dapper expands into an
            // IN list; the sheet totals are not recalculated by this method.
            using (var db = DBTools.Open())
                db.Execute("delete from VtOrdersPayIn where Id in @ordersPayInCodes", new { ordersPayInCodes });
        }

        /// <summary>
        /// 删除收款所在的行，重算其缴款单
        /// </summary>
        public void DeleteForProceedsRefundCode(string[] proceedsRefundCodes)
        {
            using (var db = DBTools.Open())
            {
                // The affected sheet codes must be read before the delete, because afterwards no
                // row links the receipts to their sheets and nothing would get refreshed.
                var payInCodes = db.Query<string>("select distinct PayInCode from VtOrdersPayIn where ProceedsRefundCode in @proceedsRefundCodes", new { proceedsRefundCodes }).ToList();
                db.Execute("delete from VtOrdersPayIn where ProceedsRefundCode in @proceedsRefundCodes", new { proceedsRefundCodes });
                foreach (var payInCode in payInCodes)
                    SinglePayInManageService.Refresh(db, payInCode);
            }
        }
    }
}
