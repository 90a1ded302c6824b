using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 缴款单
    /// </summary>
    public class PayInManageService
    {
        private readonly SinglePayInManageService _payIn = new SinglePayInManageService();

        /// <summary>
        /// 缴款单，按缴款单号与状态（空或 -1 全部）
        /// </summary>
        public List<VtPayInModel> QueryPayIn(PayInQModel qModel, string xmlPath)
        {
            qModel = qModel ?? new PayInQModel();
            var state = qModel.PayInState ?? -1;
            return _payIn.QueryPayIn(qModel, xmlPath, 9).Where(a => state == -1 || a.PayInState == state).ToList();
        }

        public List<VtOrdersPayInModel> GetOrdersPayInListByPayInCode(PayInQModel model)
        {
            return _payIn.GetOrdersPayInListByPayInCode(model);
        }
    }
}
