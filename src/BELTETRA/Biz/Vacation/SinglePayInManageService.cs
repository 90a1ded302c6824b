/*
 * Reviews submitted receipt batches (VtPayIn) and their order lines (VtOrdersPayIn). Each line
 * moves through the states described above. Every state change goes through SetState, which moves
 * lines from an expected state to a new one and then calls Refresh to recompute each affected
 * batch's total and state from its lines. The reject and confirm-receipt paths also update the
 * linked VtProceedsRefund rows, on a separate connection after the line update.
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
    /// 单团缴款确认：已提交的收款单（VtPayIn）与其分项（VtOrdersPayIn）。分项 State 0 待确认 1 单据已确认 2 已收款 3 单据退回
    /// </summary>
    public class SinglePayInManageService
    {
        /// <summary>订单收款行，带订单与收款的字段</summary>
        public const string LineSelect = "select l.*, o.TeamNum, o.DistributorsName as DistributorName, case when o.OrderType = 1 then ifnull(o.LinkManName, '') else '' end as MemberName,"
            + " o.LeaveDate, o.ProduceName as ProductName, o.AdultNum + o.ChildNum + o.OldNum as Headcount, o.TotalAccounts, p.Type, p.TradeNo, p.ChargerName, p.IsReceive"
            + " from VtOrdersPayIn l join VtOrders o on o.OrdersCode = l.OrdersCode left join VtProceedsRefund p on p.ProceedsRefundCode = l.ProceedsRefundCode";

        /// <summary>
        /// 某状态（9 已提交的全部）的收款单，按编号（包含）与渠道（0 全部）
        /// </summary>
        public List<VtPayInModel> QueryPayIn(PayInQModel qModel, string xmlPath, int payInState)
        {
            // A null query model is replaced with a new default one.
            qModel = qModel ?? new PayInQModel();
            // The dictionary file is loaded once and reused for both name lookups.
            var xml = new XMLTools(xmlPath);
            using (var db = DBTools.Open())
            {
                // The derived table computes ChannelType from PayInBatchService.ChannelSql so the
                // outer filter can use it. State 9 means every batch that is not a draft; any
                // other value must match exactly. A null code skips the code filter, and channel 0
                // means all channels.
                var list = db.Query<VtPayInModel>("select * from (select *, " + PayInBatchService.ChannelSql + " as ChannelType from VtPayIn) h where (@payInState = 9 and PayInState <> @Draft or PayInState = @payInState)"
                    + " and (@PayInCode is null or PayInCode like concat('%', @PayInCode, '%')) and (@ChannelType = 0 or ChannelType = @ChannelType) order by Id desc",
                    new { payInState, PayInBatchService.Draft, qModel.PayInCode, qModel.ChannelType }).ToList();
                foreach (var item in list)
                {
                    // A missing dictionary entry gives the Value of a new SysDictionary.
                    item.PayInStateName = (xml.GetDictionary("ContributionsStatus", item.PayInState.ToString()) ?? new SysDictionary()).Value;
                    item.ChannelTypeName = (xml.GetDictionary("SingleChannel", item.ChannelType.ToString()) ?? new SysDictionary()).Value;
                }
                return list;
            }
        }

        public List<VtOrdersPayInModel> GetOrderPayInListsByCode(string[] codes)
        {
            // The codes are compared with line Ids; Dapper expands the array into the IN list.
            using (var db = DBTools.Open())
                return db.Query<VtOrdersPayInModel>(LineSelect + " where l.Id in @codes order by l.Id", new { codes }).ToList();
        }

        public List<VtOrdersPayInModel> GetOrdersPayInListByPayInCode(PayInQModel model)
        {
            // Includes lines in every state, returned lines too.
            using (var db = DBTools.Open())
                return db.Query<VtOrdersPayInModel>(LineSelect + " where l.PayInCode = @PayInCode order by l.Id", new { model.PayInCode }).ToList();
        }

        /// <summary>
        /// 缴款单中收款的收支方式文字
        /// </summary>
        public List<VtOrdersPayInModel> GetOrdersPayInListByPayInCode(PayInQModel model, string xmlPath)
        {
            return WithTypeName(GetOrdersPayInListByPayInCode(model), xmlPath);
        }

        public static List<VtOrdersPayInModel> WithTypeName(List<VtOrdersPayInModel> list, string xmlPath)
        {
            var xml = new XMLTools(xmlPath);
            foreach (var item in list)
                item.TypeName = item.Type == null ? "" : (xml.GetDictionary("FinanceInOutMode", item.Type.ToString()) ?? new SysDictionary()).Value;
            return list;
        }

        /// <summary>
        /// 单据确认通过：待确认的行为单据已确认
        /// </summary>
        public void UpdateYesOrdersPayIn(PayInQModel model)
        {
            // Only lines still pending (0) become confirmed (1); lines in other states keep their
            // state.
            SetState(model, 0, 1);
        }

        /// <summary>
        /// 单据退回：行退回，其收款可再缴款
        /// </summary>
        public void UpdateNoOrdersPayIn(PayInQModel model)
        {
            // Rejected lines stop counting toward the batch total after Refresh.
            SetState(model, 0, 3);
            // Clears IsPay for the receipt of every line in the passed list.
            using (var db = DBTools.Open())
                db.Execute("update VtProceedsRefund set IsPay = 0 where ProceedsRefundCode in @codes", new { codes = model.VtOrdersPayInList.Select(a => a.ProceedsRefundCode).ToList() });
        }

        /// <summary>
        /// 确认收款：单据已确认的行为已收款，其收款到账
        /// </summary>
        public void UpdateSureCollection(PayInQModel model)
        {
            SetState(model, 1, 2);
            // The State == 1 filter uses the states in the passed list, not the updated database
            // rows.
            using (var db = DBTools.Open())
                db.Execute("update VtProceedsRefund set IsReceive = 1 where ProceedsRefundCode in @codes", new { codes = model.VtOrdersPayInList.Where(a => a.State == 1).Select(a => a.ProceedsRefundCode).ToList() });
        }

        /// <summary>
        /// 行的状态 from 改为 to，再按行重算收款单：合计为未退回行之和；未提交的不变，有待确认行时待确认单据，没有时待确认收款，全部收款或退回时已确认收款
        /// </summary>
        private void SetState(PayInQModel model, int from, int to)
        {
            // An empty list exits before any update or refresh.
            var ids = model.VtOrdersPayInList.Select(a => a.Id).ToList();
            if (ids.Count == 0) return;
            using (var db = DBTools.Open())
            {
                // The from guard means only lines currently in that state change; e.g. a line
                // already at 2 stays at 2.
                db.Execute("update VtOrdersPayIn set State = @to where State = @from and Id in @ids", new { from, to, ids });
                // Each affected batch is recomputed once, after all lines have been updated.
                foreach (var payInCode in model.VtOrdersPayInList.Select(a => a.PayInCode).Distinct())
                    Refresh(db, payInCode);
            }
        }

        /// <summary>
        /// The total is the sum of AddSum over lines not returned, 0 if none. A draft stays a
        /// draft. Otherwise any pending line gives 0, else any confirmed line gives 2, else 1. For
        /// example, line states {1,2,3} give 2, {2,3} give 1, and no lines give 1. The method is
        /// public and static so other services can call it on their own connection.
        /// </summary>
        public static void Refresh(System.Data.IDbConnection db, string payInCode)
        {
            db.Execute("update VtPayIn set Total = (select ifnull(sum(AddSum), 0) from VtOrdersPayIn where PayInCode = @payInCode and State <> 3),"
                + " PayInState = case when PayInState = @Draft then @Draft when exists (select 1 from VtOrdersPayIn where PayInCode = @payInCode and State = 0) then 0"
                + " when exists (select 1 from VtOrdersPayIn where PayInCode = @payInCode and State = 1) then 2 else 1 end where PayInCode = @payInCode", new { payInCode, PayInBatchService.Draft });
        }

        /// <summary>
        /// 导出：缴款单的行（不含退回）与应收款合计
        /// </summary>
        public PayInQModel ExcelListByPayInCode(PayInQModel qModel)
        {
            // Returned lines are excluded, and Total is overwritten with the sum of
            // ReceiveRefundSum, where null counts as 0; e.g. 100, null and 50 give 150.
            qModel.VtOrdersPayInList = GetOrdersPayInListByPayInCode(qModel).Where(a => a.State != 3).ToList();
            qModel.Total = qModel.VtOrdersPayInList.Sum(a => a.ReceiveRefundSum ?? 0);
            return qModel;
        }
    }
}
