/*
 * Configures PayInBatchService with kind 3 and "1,2,5" and exposes its line and export queries.
 */
using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 直客单收款单（收款单种类 3，会员与大客户订单）
    /// </summary>
    public class DirectSingleManageService : PayInBatchService
    {
        public DirectSingleManageService()
            : base(3, "1,2,5")
        {
        }

        /// <summary>
        /// 某收款单的全部分项
        /// </summary>
        public List<VtOrdersPayInModel> GetOrdersPayInListByPayInCode(PayInQModel qModel, string xmlPath)
        {
            // A null state filter returns lines of every state.
            return GetLines(qModel.PayInCode, null);
        }

        /// <summary>
        /// 导出用：收款单的全部分项与合计
        /// </summary>
        public PayInQModel ExcelListByPayInCode(PayInQModel qModel, string xmlPath)
        {
            return ExcelListByPayInCode(qModel);
        }
    }
}
