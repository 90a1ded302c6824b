/*
 * Reads and flags order receipt and refund rows in VtProceedsRefund, and builds the
 * received-payments report. The approval methods reach receipts indirectly: they take
 * VtOrdersPayIn item Ids and map them to ProceedsRefundCode through a subquery. They must
 * therefore run while those items still exist, before VTOrdersPayInService deletes them. The
 * report's totals query, paged query and full list share one FROM/WHERE fragment, so the totals
 * always cover the same rows, and every returned row is then enriched by Fill.
 */
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.FinancialManager
{
    /// <summary>
    /// 订单收退款（增值订单）
    /// </summary>
    public class VTProceedsRefundService
    {
        /// <summary>
        /// 订单某一费用类型（ModifyOrderExpenditureType）的增值订单收退款
        /// </summary>
        public List<VtProceedsRefundModel> GetAdditionOrderDetail(string code, int expenditureType)
        {
            // Filters on both the order and the expenditure type; rows come back in Id order, and
            // the list is empty when none match.
            using (var db = DBTools.Open())
                return db.Query<VtProceedsRefundModel>("select * from VtProceedsRefund where OrdersCode = @code and ExpenditureType = @expenditureType order by Id", new { code, expenditureType }).ToList();
        }
    

        /// <summary>
        /// 收款审核通过：收款单分项（Id）的收款到账
        /// </summary>
        public void UpdateIsReceive(string[] ordersPayInCodes)
        {
            // Marks every receipt linked to the given items as received (IsReceive 1); receipts
            // whose items were already deleted are not reached by the subquery.
            using (var db = DBTools.Open())
                db.Execute("update VtProceedsRefund set IsReceive = 1 where ProceedsRefundCode in (select ProceedsRefundCode from VtOrdersPayIn where Id in @ordersPayInCodes)", new { ordersPayInCodes });
        }

        /// <summary>
        /// 收款审核不通过：缴款单行的收款退出缴款
        /// </summary>
        public void UpdateIsPay(string[] ordersPayInCodes)
        {
            // Clears IsPay on the linked receipts so they can go on a pay-in sheet again; it uses
            // the same Id-to-code mapping as UpdateIsReceive.
            using (var db = DBTools.Open())
                db.Execute("update VtProceedsRefund set IsPay = 0 where ProceedsRefundCode in (select ProceedsRefundCode from VtOrdersPayIn where Id in @ordersPayInCodes)", new { ordersPayInCodes });
        }

        /// <summary>
        /// Same as UpdateIsReceive but keyed directly on receipt codes, so it still works after the
        /// pay-in items are gone.
        /// </summary>
        public void UpdateIsReceiveForProceedsRefundCode(string[] proceedsRefundCodes)
        {
            using (var db = DBTools.Open())
                db.Execute("update VtProceedsRefund set IsReceive = 1 where ProceedsRefundCode in @proceedsRefundCodes", new { proceedsRefundCodes });
        }

        public void UpdateIsPayForProceedsCode(string[] proceedsRefundCodes)
        {
            using (var db = DBTools.Open())
                db.Execute("update VtProceedsRefund set IsPay = 0 where ProceedsRefundCode in @proceedsRefundCodes", new { proceedsRefundCodes });
        }

        /// <summary>
        /// Only receipts (ProceedsType 1) that are already received are included, and a null start
        /// date, end date or type switches that filter off. The end bound is the start of the next
        /// day, so an end date D keeps every time on D: a receipt at 23:59 on D passes, while one
        /// at 00:00 the following day does not.
        /// </summary>
        private const string ReceivablesWhere = " from VtProceedsRefund p join VtOrders o on o.OrdersCode = p.OrdersCode where p.ProceedsType = 1 and p.IsReceive = 1"
            + " and (@GetMoneyStartDate is null or p.ProceedsRefundDate >= @GetMoneyStartDate) and (@GetMoneyEndDate is null or p.ProceedsRefundDate < date_add(@GetMoneyEndDate, interval 1 day))"
            + " and (@ReceivablesType is null or p.Type = @ReceivablesType)";

        /// <summary>
        /// 应收款报表（已到账收款）：按到账日期起止与收支方式分页，合计填回 qModel
        /// </summary>
        public PagedList<VtProceedsRefundModel> SearchReceivablesPagedList(BELTETRA.NewModels.QModel.Vacation.PayInQModel qModel, string xmlPath)
        {
            // One argument object serves both queries, so the totals and the page always use
            // identical filters.
            var args = new { qModel.GetMoneyStartDate, qModel.GetMoneyEndDate, qModel.ReceivablesType };
            using (var db = DBTools.Open())
            {
                // The totals cover all matching rows, not just the page. ifnull makes an empty
                // result give 0 instead of null, and the ?? 0 below covers the model side.
                var sum = db.QueryFirst<VtProceedsRefundModel>("select ifnull(sum(p.AddSum), 0) as AddSum, ifnull(sum(p.ReceiveRefundSum), 0) as ReceiveRefundSum" + ReceivablesWhere, args);
                qModel.SumTotalAddSum = sum.AddSum ?? 0;
                qModel.SumTotalReceiveRefundSum = sum.ReceiveRefundSum ?? 0;
            }
            // The page is fetched separately through DBTools.QueryPaged, sorted by p.Id.
            var page = DBTools.QueryPaged<VtProceedsRefundModel>("select p.*" + ReceivablesWhere, args, "p.Id", qModel.PagedSetting.PagedIndex, qModel.PagedSetting.PagedSize);
            var rows = Fill(page, xmlPath);
            // The page is rebuilt around the enriched rows while keeping the index, size and total
            // count from the query.
            return new PagedList<VtProceedsRefundModel>(rows, page.PagedIndex, page.PagedSize, page.TotalCount);
        }

        public IList<VtProceedsRefundModel> SearchReceivablesList(BELTETRA.NewModels.QModel.Vacation.PayInQModel qModel, string xmlPath)
        {
            // Unpaged variant for the full list; it leaves the totals on qModel untouched.
            using (var db = DBTools.Open())
                return Fill(db.Query<VtProceedsRefundModel>("select p.*" + ReceivablesWhere + " order by p.Id", new { qModel.GetMoneyStartDate, qModel.GetMoneyEndDate, qModel.ReceivablesType }).ToList(), xmlPath);
        }

        /// <summary>
        /// 收款的订单（来源、签单员、会员或同业名称）与收支方式文字
        /// </summary>
        private List<VtProceedsRefundModel> Fill(IEnumerable<VtProceedsRefundModel> list, string xmlPath)
        {
            var xml = new BELTETRA.Core.Tools.XMLTools(xmlPath);
            var none = new BELTETRA.Core.Tools.SysDictionary { Value = "" };
            using (var db = DBTools.Open())
                foreach (var item in list)
                {
                    // Runs one order query per row, taking @OrdersCode from the receipt itself,
                    // and QueryFirst throws if a receipt's order row is missing. MemberName is the
                    // link man only for OrderType 1 and empty otherwise.
                    item.VtOrdersModel = db.QueryFirst<VtOrdersModel>("select *, CreateByName as SellersName, DistributorsName as DistributorName, case when OrderType = 1 then ifnull(LinkManName, '') else '' end as MemberName from VtOrders where OrdersCode = @OrdersCode", item);
                    item.VtOrdersModel.OrderSourceName = xml.GetDictionary("OrderSource", item.VtOrdersModel.OrderSource.ToString()) ?? none;
                    // A null Type skips the lookup. Both that case and a missing dictionary entry
                    // fall back to the single shared empty-valued entry, so all such rows
                    // reference the same object.
                    item.TypeValue = (item.Type == null ? null : xml.GetDictionary("FinanceInOutMode", item.Type.ToString())) ?? none;
                }
            return list.ToList();
        }
    }
}
