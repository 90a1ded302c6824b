/*
 * Recalculates one pay-in sheet's amount and state from its rows by opening a connection and
 * delegating to SinglePayInManageService.Refresh.
 */
using BELTETRA.Core;

namespace BELTETRA.Biz.Vacation.FinancialManager
{
    /// <summary>
    /// 缴款单
    /// </summary>
    public class VTPayInService
    {
        /// <summary>
        /// 按其中的行重算缴款单金额与状态
        /// </summary>
        public void UpdatePayInSum(string payInCode)
        {
            using (var db = DBTools.Open())
                SinglePayInManageService.Refresh(db, payInCode);
        }
    }
}
