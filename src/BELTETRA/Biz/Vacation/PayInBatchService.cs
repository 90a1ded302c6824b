/*
 * Manages collection slips (VtPayIn) that batch orders' receipt and refund records
 * (VtProceedsRefund) into slip lines (VtOrdersPayIn). A subclass fixes the slip kind and the order
 * sources it may draw from. Lookups list records not yet batched. AddOrdersPayIn opens a draft
 * slip if needed and copies chosen records into lines, UpdateOrdersPayIn submits drafts and totals
 * them, and DeleteOrdersPayInByid takes a line back out. Line reads share LineSql and Fill, which
 * join order and record details and add display names from dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 收款单（进账单）：把订单的收退款（VtProceedsRefund）汇成一张收款单（VtPayIn）的分项（VtOrdersPayIn）。
    /// 收款单种类 PayInType 决定可选订单的来源（OrderSource）与渠道（SingleChannel）。
    /// 收款单状态 ContributionsStatus：3 未提交 0 待确认单据 2 待确认收款 1 已确认收款（单团缴款确认由 SinglePayInManageService 推进）
    /// </summary>
    public abstract class PayInBatchService
    {
        /// <summary>未提交（正在制作）的收款单状态</summary>
        public const int Draft = 3;

        /// <summary>收款单的渠道（SingleChannel）：直客款、直客单为直客，其余为同业</summary>
        public const string ChannelSql = "case when PayInType in (2, 3) then 1 else 2 end";

        /// <summary>
        /// Returns one row per line, joined to its slip, its order and, if present, its source
        /// record. Headcount is the sum of the adult, child and old counts. The left join keeps a
        /// line whose record no longer exists, with the record columns null.
        /// </summary>
        private const string LineSql = "select p.*, r.Type, r.ChargerName, r.TradeNo, r.IsReceive, o.TeamNum, o.DistributorsName as DistributorName, o.LinkManName as MemberName,"
            + " o.CreateByName as SellersManName, o.ProduceName as ProductName, o.LeaveDate, o.AdultNum + o.ChildNum + o.OldNum as Headcount, o.TotalAccounts, o.OrderSource"
            + " from VtOrdersPayIn p join VtPayIn h on h.PayInCode = p.PayInCode join VtOrders o on o.OrdersCode = p.OrdersCode"
            + " left join VtProceedsRefund r on r.ProceedsRefundCode = p.ProceedsRefundCode";

        /// <summary>
        /// find_in_set matches OrderSource against the comma-separated _sources string; for
        /// example, '1,2' admits sources 1 and 2. A record already on a line in any State other
        /// than 3 is excluded, so a record whose only lines are in State 3 can be picked again.
        /// Each optional filter is skipped when its argument is null.
        /// </summary>
        private const string ProceedsSql = "select r.* from VtProceedsRefund r join VtOrders o on o.OrdersCode = r.OrdersCode"
            + " where r.ProceedsRefundCode is not null and find_in_set(o.OrderSource, @Sources)"
            + " and not exists (select 1 from VtOrdersPayIn p where p.ProceedsRefundCode = r.ProceedsRefundCode and p.State <> 3)"
            + " and (@OrdersCode is null or o.OrdersCode = @OrdersCode) and (@TeamNum is null or o.TeamNum = @TeamNum)"
            + " and (@DistributorName is null or o.DistributorsName like concat('%', @DistributorName, '%') or o.LinkManName like concat('%', @DistributorName, '%'))";

        /// <summary>
        /// Both fields are set once by the subclass constructor and used by every query, so one
        /// instance sees only its own slip kind and sources.
        /// </summary>
        private readonly int _payInType;
        private readonly string _sources;

        /// <param name="payInType">收款单种类</param>
        /// <param name="sources">可选订单的来源（OrderSource，逗号分隔）</param>
        protected PayInBatchService(int payInType, string sources)
        {
            _payInType = payInType;
            _sources = sources;
        }

        /// <summary>
        /// 收款单：按编号（包含）与状态分页；状态为空或 -1 时为已提交的全部
        /// </summary>
        public List<VtPayInModel> QueryPayIn(PayInQModel qModel, string xmlPath)
        {
            // A null query model or paging setting falls back to defaults instead of failing.
            qModel = qModel ?? new PayInQModel();
            var paged = qModel.PagedSetting ?? new PagedSetting();
            // State and channel names are read from the XML dictionary at xmlPath on every call.
            var xml = new XMLTools(xmlPath);
            var states = xml.GetDictionaryList("ContributionsStatus");
            var channels = xml.GetDictionaryList("SingleChannel");
            // With a null or -1 state, every slip except drafts is returned; otherwise only that
            // exact state is, so asking for 3 explicitly still returns drafts. ChannelType is
            // computed from PayInType by ChannelSql.
            var list = DBTools.QueryPaged<VtPayInModel>(
                "select *, " + ChannelSql + " as ChannelType from VtPayIn where PayInType = @PayInType and (@PayInCode is null or PayInCode like concat('%', @PayInCode, '%'))"
                + " and ((@PayInState is null or @PayInState = -1) and PayInState <> @Draft or PayInState = @PayInState)",
                new { PayInType = _payInType, PayInCode = Blank(qModel.PayInCode), qModel.PayInState, Draft }, "Id desc", paged.PagedIndex, paged.PagedSize);
            foreach (var item in list)
            {
                // A code missing from the dictionary leaves the name null.
                item.PayInStateName = states.Where(s => s.Key == item.PayInState.ToString()).Select(s => s.Value).FirstOrDefault();
                item.ChannelTypeName = channels.Where(s => s.Key == item.ChannelType.ToString()).Select(s => s.Value).FirstOrDefault();
            }
            return list;
        }

        /// <summary>
        /// 可加入收款单的收退款：本种类来源的订单上、尚未进任何收款单的收退款
        /// </summary>
        public List<VtProceedsRefundModel> QueryOrderByProceedsRefund(PayInQModel qModel)
        {
            using (var db = DBTools.Open())
                return db.Query<VtProceedsRefundModel>(ProceedsSql + " order by r.Id", ProceedsArgs(qModel)).ToList();
        }

        /// <summary>
        /// 可加入收款单的收退款（分页）
        /// </summary>
        public PagedList<VtProceedsRefundModel> GetOrderByProceedsRefundPageList(PayInQModel qModel, string xmlPath)
        {
            // Unlike QueryPayIn, this needs qModel and its PagedSetting to be non-null; xmlPath is
            // not used.
            return DBTools.QueryPaged<VtProceedsRefundModel>(ProceedsSql, ProceedsArgs(qModel), "r.Id", qModel.PagedSetting.PagedIndex, qModel.PagedSetting.PagedSize);
        }

        /// <summary>
        /// 按查询条件加入的收退款（全部可加入的）
        /// </summary>
        public List<VtProceedsRefundModel> QueryOrderByProceedsRefundNew(PayInQModel qModel)
        {
            return QueryOrderByProceedsRefund(qModel);
        }

        /// <summary>
        /// 按编号取收退款
        /// </summary>
        public List<VtProceedsRefundModel> GetOrderByProceedsRefundCode(string[] codes)
        {
            // Codes with no record are simply absent from the result. Rows come back in Id order,
            // not in the order of codes.
            using (var db = DBTools.Open())
                return db.Query<VtProceedsRefundModel>("select * from VtProceedsRefund where ProceedsRefundCode in @codes order by Id", new { codes }).ToList();
        }

        /// <summary>
        /// 按编号取收退款，备注依次取 remarks
        /// </summary>
        public List<VtProceedsRefundModel> GetOrderByProceedsRefundCode(string[] codes, string[] remarks)
        {
            var list = GetOrderByProceedsRefundCode(codes);
            foreach (var item in list)
            {
                // Remarks are matched by the code's position in codes, not by the record's
                // position in the result. Example: codes {A, B} with remarks {x} give A the remark
                // x and B null. A repeated code takes the remark at its first position.
                int i = Array.IndexOf(codes, item.ProceedsRefundCode);
                item.Remark = i >= 0 && i < remarks.Length ? remarks[i] : null;
            }
            return list;
        }

        /// <summary>
        /// 把收退款加入收款单；payInCode 为空时新开一张（未提交），返回收款单编号。已在收款单中（未退回）的收退款不再加入；
        /// 加款为收退款的收入总金额（AddSum）超出实收的部分。加入的收退款记为已缴款
        /// </summary>
        public string AddOrdersPayIn(List<VtProceedsRefundModel> list, string payInCode)
        {
            // Every statement runs on this one connection with no explicit transaction, so an
            // error partway leaves the rows already written in place.
            using (var db = DBTools.Open())
            {
                if (string.IsNullOrEmpty(payInCode))
                {
                    // A new slip starts as Draft with Total 0; Total is only filled in on submit.
                    // The creator's name comes from the current user context.
                    payInCode = DBTools.GetSeqNo("PI");
                    var user = GlobalContext.Current.UserInfo;
                    db.Execute("insert into VtPayIn (PayInCode, PayInType, PayInState, Total, CreateName, CreateDate) values (@payInCode, @PayInType, @Draft, 0, @Name, now())",
                        new { payInCode, PayInType = _payInType, Draft, user.Name });
                }
                foreach (var item in list)
                {
                    // Refunds (OpType 2) count negatively. Example: a receipt with
                    // ReceiveRefundSum 100 and AddSum 120 gives money 100, addition 20 and a line
                    // AddSum of 120; as a refund, the same figures give -100, -20 and -120. An
                    // AddSum below the received amount gives addition 0.
                    decimal sign = item.OpType == 2 ? -1 : 1;
                    decimal money = sign * (item.ReceiveRefundSum ?? 0), addition = sign * Math.Max((item.AddSum ?? 0) - (item.ReceiveRefundSum ?? 0), 0);
                    // Deleting the record's State 3 line first lets that record be batched again.
                    // Any other existing line makes the guarded insert below add nothing.
                    db.Execute("delete from VtOrdersPayIn where ProceedsRefundCode = @ProceedsRefundCode and State = 3", item);
                    // The jiakuan column receives addition, and the line's AddSum receives money
                    // plus addition.
                    db.Execute("insert into VtOrdersPayIn (PayInCode, ProceedsRefundCode, OrdersCode, ReceiveRefundSum, jiakuan, AddSum, Remark)"
                        + " select @payInCode, @ProceedsRefundCode, @OrdersCode, @money, @addition, @total, @Remark from dual"
                        + " where not exists (select 1 from VtOrdersPayIn where ProceedsRefundCode = @ProceedsRefundCode)",
                        new { payInCode, item.ProceedsRefundCode, item.OrdersCode, money, addition, total = money + addition, item.Remark });
                    // The record is marked paid even when the insert added nothing because the
                    // record was already on another line.
                    db.Execute("update VtProceedsRefund set IsPay = 1 where ProceedsRefundCode = @ProceedsRefundCode", item);
                }
            }
            // Callers pass this code back in to add more records to the same draft.
            return payInCode;
        }

        /// <summary>
        /// 正在制作的收款单（qModel.PayInCode）的分项；没有收款单时为空
        /// </summary>
        public List<VtOrdersPayInModel> GetOrdersPayInList(PayInQModel qModel)
        {
            // Returns an empty list when PayInCode is null or empty; otherwise the lines of the
            // slip are returned whatever its state.
            return GetLines(qModel.PayInCode, null);
        }

        /// <summary>
        /// 正在制作的收款单的分项（分页）
        /// </summary>
        public PagedList<VtOrdersPayInModel> GetOrdersPayInPageList(PayInQModel qModel, string xmlPath)
        {
            // An empty PayInCode is not checked here as it is in GetLines; a null code matches no
            // rows in SQL.
            var list = DBTools.QueryPaged<VtOrdersPayInModel>(LineSql + " where p.PayInCode = @PayInCode", new { qModel.PayInCode }, "p.Id",
                qModel.PagedSetting.PagedIndex, qModel.PagedSetting.PagedSize);
            Fill(list);
            return list;
        }

        /// <summary>
        /// 某收款单的全部分项
        /// </summary>
        public List<VtOrdersPayInModel> GetOrdersPayInListByPayInCode(PayInQModel qModel)
        {
            // Same lookup as GetOrdersPayInList, with no filter on the slip's state.
            return GetLines(qModel.PayInCode, null);
        }

        /// <summary>
        /// 提交收款单：分项备注取提交的分项（VtOrdersPayInModelList，或 VtOrdersPayInList），未提交的收款单转为待确认单据，合计为分项合计之和
        /// </summary>
        public int UpdateOrdersPayIn(PayInQModel qModel)
        {
            // VtOrdersPayInModelList is used whenever it has any items; otherwise
            // VtOrdersPayInList is used.
            var lines = qModel.VtOrdersPayInModelList.Count > 0 ? qModel.VtOrdersPayInModelList : qModel.VtOrdersPayInList;
            using (var db = DBTools.Open())
            {
                var codes = new List<string>();
                foreach (var line in lines)
                {
                    // A line Id that no longer exists is skipped. Each slip touched is added to
                    // codes only once.
                    var code = db.QueryFirstOrDefault<string>("select PayInCode from VtOrdersPayIn where Id = @Id", new { line.Id });
                    if (code == null) continue;
                    // A null Remark leaves the stored remark unchanged, while an empty string
                    // clears it.
                    if (line.Remark != null)
                        db.Execute("update VtOrdersPayIn set Remark = @Remark where Id = @Id", new { line.Remark, line.Id });
                    if (!codes.Contains(code)) codes.Add(code);
                }
                // If no submitted line exists, nothing is submitted and 0 is returned.
                if (codes.Count == 0) return 0;
                // Only slips still at Draft move to state 0, so resubmitting a submitted slip
                // updates remarks but not its state, date or total. Total is the sum of the slip's
                // line AddSum values, or 0 with no lines. Returns the number of slips moved.
                return db.Execute("update VtPayIn set PayInState = 0, PayDate = now(), Total = (select coalesce(sum(AddSum), 0) from VtOrdersPayIn p where p.PayInCode = VtPayIn.PayInCode) where PayInCode in @codes and PayInState = @Draft",
                    new { codes, Draft });
            }
        }

        /// <summary>
        /// 从收款单中删除一个分项，其收退款可再缴款
        /// </summary>
        public int DeleteOrdersPayInByid(long id)
        {
            using (var db = DBTools.Open())
            {
                // The record is reopened before its line is deleted, because the subquery finds
                // the record through that line. An unknown id changes nothing and returns 0.
                db.Execute("update VtProceedsRefund set IsPay = 0 where ProceedsRefundCode = (select ProceedsRefundCode from VtOrdersPayIn where Id = @id)", new { id });
                return db.Execute("delete from VtOrdersPayIn where Id = @id", new { id });
            }
        }

        /// <summary>
        /// 导出用：收款单的全部分项与合计
        /// </summary>
        public PayInQModel ExcelListByPayInCode(PayInQModel qModel)
        {
            // Total sums the lines' AddSum with null as 0, the same figure UpdateOrdersPayIn
            // stores on submit.
            var model = new PayInQModel { PayInCode = qModel.PayInCode, VtOrdersPayInList = GetLines(qModel.PayInCode, null) };
            model.Total = model.VtOrdersPayInList.Sum(a => a.AddSum ?? 0);
            return model;
        }

        /// <summary>
        /// 收款单的分项；headerState 不为空时只取该状态的收款单的
        /// </summary>
        protected List<VtOrdersPayInModel> GetLines(string payInCode, int? headerState)
        {
            // Without a slip code there is no slip yet, so an empty list is returned without a
            // query.
            if (string.IsNullOrEmpty(payInCode)) return new List<VtOrdersPayInModel>();
            List<VtOrdersPayInModel> list;
            using (var db = DBTools.Open())
                list = db.Query<VtOrdersPayInModel>(LineSql + " where p.PayInCode = @payInCode and (@headerState is null or h.PayInState = @headerState) order by p.Id",
                    new { payInCode, headerState }).ToList();
            Fill(list);
            return list;
        }

        private object ProceedsArgs(PayInQModel qModel)
        {
            // A DistributorName of 'fenye' is treated as no filter. Blank values become null, so
            // ProceedsSql skips that condition.
            return new
            {
                Sources = _sources,
                OrdersCode = Blank(qModel.OrdersCode),
                TeamNum = Blank(qModel.TeamNum),
                DistributorName = qModel.DistributorName == "fenye" ? null : Blank(qModel.DistributorName)
            };
        }

        private static string Blank(string value)
        {
            // Whitespace-only input counts as blank; other input is trimmed, so ' T01 ' becomes
            // 'T01'.
            return string.IsNullOrWhiteSpace(value) ? null : value.Trim();
        }

        private static void Fill(List<VtOrdersPayInModel> list)
        {
            // Both dictionaries are bound once per call and then looked up for each line. An
            // unknown Type or OrderSource code leaves its name null. OrderDetailModel is rebuilt
            // from the joined product name and headcount so callers can read them through it.
            var types = Dictionary.DictionaryBind("FinanceInOutMode");
            var sources = Dictionary.DictionaryBind("OrderSource");
            foreach (var item in list)
            {
                item.TypeName = types.Where(t => t.Key == item.Type.ToString()).Select(t => t.Value).FirstOrDefault();
                item.strOrderSourceName = sources.Where(t => t.Key == item.OrderSource.ToString()).Select(t => t.Value).FirstOrDefault();
                item.OrderDetailModel = new VtOrdersDetailModel { ProductName = item.ProductName, Headcount = item.Headcount };
            }
        }
    }
}
