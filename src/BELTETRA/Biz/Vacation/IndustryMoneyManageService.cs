/*
 * Sets up the shared pay-in batch logic for one kind of receipt.
 */
using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 同业款收款单（收款单种类 4，同业与门店订单）
    /// </summary>
    public class IndustryMoneyManageService : PayInBatchService
    {
        /// <summary>
        /// Uses the same base arguments as IndustryMoneysManageService.
        /// </summary>
        public IndustryMoneyManageService()
            : base(4, "3,4")
        {
        }
    }
}
