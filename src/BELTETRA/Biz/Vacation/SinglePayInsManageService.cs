/*
 * Serves the collection-confirmation screens by reusing a SinglePayInManageService for batch and
 * line queries and for confirming receipts. It also lists and approves receipt rows whose added
 * amount exceeds the amount already received, joining each row to its order so the screen can show
 * order details.
 */
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 单团收款确认：缴款单、收款审核与加款审核
    /// </summary>
    public class SinglePayInsManageService
    {
        /// <summary>
        /// The inner service keeps no state, so one instance is shared by all calls.
        /// </summary>
        private readonly SinglePayInManageService _payIn = new SinglePayInManageService();

        public List<VtPayInModel> QueryPayIn(PayInQModel qModel, string xmlPath, int payInState)
        {
            return _payIn.QueryPayIn(qModel, xmlPath, payInState);
        }

        public List<VtOrdersPayInModel> GetOrderPayInListsByCode(string[] codes)
        {
            return _payIn.GetOrderPayInListsByCode(codes);
        }

        public void UpdateSureCollection(PayInQModel model)
        {
            _payIn.UpdateSureCollection(model);
        }

        public List<VtOrdersPayInModel> GetOrdersPayInListByPayInCode(PayInQModel model, string xmlPath)
        {
            return _payIn.GetOrdersPayInListByPayInCode(model, xmlPath);
        }

        /// <summary>
        /// 系统审核中：缴款单中收款未到账的行
        /// </summary>
        public List<VtOrdersPayInModel> GetOrdersPayInListAudit(PayInQModel model, string xmlPath)
        {
            // Keeps lines whose receipt IsReceive is not 1, including lines with no receipt row,
            // where the value is null.
            return GetOrdersPayInListByPayInCode(model, xmlPath).Where(a => a.IsReceive != 1).ToList();
        }

        /// <summary>
        /// 导出：缴款单的行（不含退回）
        /// </summary>
        public PayInQModel ExcelListByPayInCode(PayInQModel qModel, string xmlPath)
        {
            // Unlike the other service's export, this one also fills type names and leaves Total
            // unchanged.
            qModel.VtOrdersPayInList = GetOrdersPayInListByPayInCode(qModel, xmlPath).Where(a => a.State != 3).ToList();
            return qModel;
        }

        /// <summary>
        /// 加款审核列表：已缴款、有加款项的收款，按审核状态（IsReceive）与订单号
        /// </summary>
        public List<VtProceedsRefundModel> ConvertQueryOrderByProceedsRefund(PayInQModel qModel, string xmlPath)
        {
            // A null query model is replaced with a new default one.
            qModel = qModel ?? new PayInQModel();
            var xml = new XMLTools(xmlPath);
            using (var db = DBTools.Open())
            {
                // Dapper splits each row at the OrdersId column. Earlier columns fill the receipt,
                // and o.* plus the two alias columns after it fill the attached order. Only paid
                // receipts of ProceedsType 1 whose AddSum exceeds the received amount are listed,
                // with null received counting as 0; e.g. AddSum 300 with none received is listed.
                // IsReceive must match the query value exactly.
                var list = db.Query<VtProceedsRefundModel, VtOrdersModel, VtProceedsRefundModel>(
                    "select p.*, p.AddSum - p.ReceiveRefundSum as jiakuan, o.CreateByName as SellersManName, o.*, o.DistributorsName as DistributorName, case when o.OrderType = 1 then ifnull(o.LinkManName, '') else '' end as MemberName"
                    + " from VtProceedsRefund p join VtOrders o on o.OrdersCode = p.OrdersCode"
                    + " where p.IsPay = 1 and p.ProceedsType = 1 and p.AddSum > ifnull(p.ReceiveRefundSum, 0) and p.IsReceive = @IsReceive"
                    + " and (@OrdersCode is null or p.OrdersCode like concat('%', @OrdersCode, '%')) order by p.Id",
                    (p, o) => { p.VtOrdersModel = o; return p; }, new { qModel.IsReceive, qModel.OrdersCode }, splitOn: "OrdersId").ToList();
                foreach (var item in list)
                    item.TypeValue = item.Type == null ? null : xml.GetDictionary("FinanceInOutMode", item.Type.ToString());
                return list;
            }
        }

        /// <summary>
        /// 加款审核通过：未审核的为已审核未到账
        /// </summary>
        public void UpdateAdditionMoney(string[] proceedsRefundCodes)
        {
            // Only unreviewed rows (0) become 2; rows already reviewed stay as they are, so
            // repeating the call changes nothing.
            using (var db = DBTools.Open())
                db.Execute("update VtProceedsRefund set IsReceive = 2 where IsReceive = 0 and ProceedsRefundCode in @proceedsRefundCodes", new { proceedsRefundCodes });
        }

        public List<VtProceedsRefundModel> NewExcelListByPayInCode(PayInQModel qModel, string xmlPath)
        {
            // The export returns the same rows as the review list.
            return ConvertQueryOrderByProceedsRefund(qModel, xmlPath);
        }
    }
}
