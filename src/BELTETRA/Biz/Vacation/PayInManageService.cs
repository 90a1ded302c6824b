/*
 * Fixes the inherited batch receipt service to receipt kind 1 and the list "3,4"; all behaviour
 * comes from the base class.
 */
using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 同业收款单（收款单种类 1，同业与门店订单）
    /// </summary>
    public class PayInManageService : PayInBatchService
    {
        public PayInManageService()
            : base(1, "3,4")
        {
        }
    }
}
