/*
 * Sets up the shared pay-in batch logic with the same arguments as IndustryMoneyManageService, and
 * adds two wrappers over inherited methods.
 */
using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 同业款收款单（分页版，与 IndustryMoneyManageService 同一种类）
    /// </summary>
    public class IndustryMoneysManageService : PayInBatchService
    {
        public IndustryMoneysManageService()
            : base(4, "3,4")
        {
        }

        /// <summary>
        /// 收款单的分项：qModel.state 为 -1 时全部，否则只取未提交的收款单的
        /// </summary>
        public List<VtOrdersPayInModel> GetOrdersPayInListByPayInCode(PayInQModel qModel, string xmlPath)
        {
            // A null state filter lets every line through; any state other than -1 restricts the
            // lines to Draft.
            return GetLines(qModel.PayInCode, qModel.state == -1 ? (int?)null : Draft);
        }

        /// <summary>
        /// 导出用：收款单的全部分项与合计
        /// </summary>
        public PayInQModel ExcelListByPayInCode(PayInQModel qModel, string xmlPath)
        {
            // Forwards to the base overload that takes only the query model.
            return ExcelListByPayInCode(qModel);
        }
    }
}
