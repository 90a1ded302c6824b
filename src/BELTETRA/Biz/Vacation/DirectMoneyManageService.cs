/*
 * Configures the shared PayInBatchService behavior with kind 2 and the string "1,2,5", adding
 * nothing else.
 */
using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 直客款收款单（收款单种类 2，会员与大客户订单）
    /// </summary>
    public class DirectMoneyManageService : PayInBatchService
    {
        public DirectMoneyManageService()
            : base(2, "1,2,5")
        {
        }
    }
}
