/*
 * Updates and reads single VtOrders rows by OrdersCode. UpdateOrder writes any set of columns
 * taken from WebControls Parameter objects, and Value converts each text value by its DbType.
 * ClearBit and OutTravelCardMoeny each run in a transaction that locks the order row and act only
 * once. Each sets a marker on the order so that a repeat call changes nothing and returns 0.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.OrderManager
{
    /// <summary>
    /// 订单主表的状态与字段更新
    /// </summary>
    public class VtMainOrder
    {
        public VtOrdersModel GetOrder(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtOrdersModel>("select * from VtOrders where OrdersCode = @code", new { code });
        }

        /// <summary>
        /// 按参数更新订单：参数 OrdersCode 为条件，其余参数名为列名、DefaultValue 为值
        /// </summary>
        public int UpdateOrder(Parameter[] par)
        {
            // First throws if no parameter is named OrdersCode; that parameter's text is the
            // update key.
            var code = par.First(p => p.Name == "OrdersCode").DefaultValue;
            // Only names made entirely of ASCII letters become column names. Any other name, such
            // as one with a digit or underscore, is dropped without notice.
            var sets = par.Where(p => p.Name != "OrdersCode" && Regex.IsMatch(p.Name, "^[A-Za-z]+$")).ToList();
            // With no columns to set, returns 0 without opening a connection.
            if (sets.Count == 0) return 0;
            var args = new DynamicParameters();
            args.Add("OrdersCode", code);
            foreach (var p in sets)
                args.Add(p.Name, Value(p));
            using (var db = DBTools.Open())
                return db.Execute("update VtOrders set " + string.Join(", ", sets.Select(p => p.Name + " = @" + p.Name)) + " where OrdersCode = @OrdersCode", args);
        }

        /// <summary>
        /// 参数值按其 DbType 转换；空值为 null
        /// </summary>
        private static object Value(Parameter p)
        {
            // An empty value writes NULL to the column whatever its DbType.
            if (string.IsNullOrEmpty(p.DefaultValue)) return null;
            switch (p.DbType)
            {
                // Text that does not parse throws from Convert before any SQL runs, so no column
                // of the order is changed.
                case DbType.Int32: return Convert.ToInt32(p.DefaultValue);
                case DbType.DateTime: return Convert.ToDateTime(p.DefaultValue);
                // Every other DbType is sent as the raw string.
                default: return p.DefaultValue;
            }
        }

        public int UpdateOrderOperateState(string code, int state)
        {
            // Returns 0 when the code matches no order.
            using (var db = DBTools.Open())
                return db.Execute("update VtOrders set OperateState = @state where OrdersCode = @code", new { code, state });
        }

        public int UpdateOrderState(string code, int state)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtOrders set OrderState = @state where OrdersCode = @code", new { code, state });
        }

        /// <summary>
        /// 释放订单占用的库存位子（一次）
        /// </summary>
        public int ClearBit(string code)
        {
            using (var db = DBTools.Open())
            using (var tran = db.BeginTransaction())
            {
                // for update holds the order row until commit, so a concurrent call waits.
                // IsClearBit = 0 makes an already released or unknown order come back null.
                var order = db.QueryFirstOrDefault<VtOrdersModel>("select * from VtOrders where OrdersCode = @code and IsClearBit = 0 for update", new { code }, tran);
                // Returning here disposes the uncommitted transaction, which only releases the
                // lock.
                if (order == null) return 0;
                var persons = order.AdultNum + order.ChildNum + order.OldNum;
                // greatest keeps UsedQuota from going below zero: 3 used and 5 persons gives 0. If
                // no quota row matches the product, channel and leave date, nothing changes, but
                // the order is still flagged.
                db.Execute("update HotQuota set UsedQuota = greatest(UsedQuota - @persons, 0) where InformationNum = @InformationCode and ChannelsCode = @ChannelsCode and Dates = @LeaveDate",
                    new { persons, order.InformationCode, order.ChannelsCode, order.LeaveDate }, tran);
                // This flag makes every later call find no row and return 0.
                db.Execute("update VtOrders set IsClearBit = 1 where OrdersCode = @code", new { code }, tran);
                tran.Commit();
                // Returns the person count even when no quota row was updated. An order with no
                // travellers also returns 0.
                return persons;
            }
        }
    

        /// <summary>
        /// 订单所用旅游卡金额退回会员旅游卡（一次），记入旅游卡收支
        /// </summary>
        public decimal OutTravelCardMoeny(string code)
        {
            using (var db = DBTools.Open())
            using (var tran = db.BeginTransaction())
            {
                // Locks the order row; a second concurrent call waits and then reads the zeroed
                // amount.
                var order = db.QueryFirstOrDefault<VtOrdersModel>("select * from VtOrders where OrdersCode = @code for update", new { code }, tran);
                // No order, no card amount used or no member: returns 0 and changes nothing.
                if (order == null || order.UseTravelCardBalance <= 0 || order.MemberId == null) return 0;
                // The join returns an AccountId only when it exists in both CrmMember and
                // MemAccount.
                var account = db.QueryFirstOrDefault<string>("select m.AccountId from CrmMember m join MemAccount a on a.AccountId = m.AccountId where m.MemberId = @MemberId", new { order.MemberId }, tran);
                if (account == null) return 0;
                db.Execute("update MemAccount set TravelCardBalance = TravelCardBalance + @UseTravelCardBalance where AccountId = @account", new { order.UseTravelCardBalance, account }, tran);
                // The history row is built from MemAccount after the update, so AccountBalance is
                // the balance after the refund: 100 before and 30 refunded records 130.
                db.Execute("insert into MemTravelCardExpendHistory (AccountId, Mobile, ProductType, UsedCardPrice, AccountBalance, OrdersCode, Remark, ExpendDate, OperateBy, OperateDate)"
                    + " select AccountId, null, '9', @UseTravelCardBalance, TravelCardBalance, @code, '订单退款', now(), @OperateBy, now() from MemAccount where AccountId = @account",
                    new { order.UseTravelCardBalance, code, account, OperateBy = BELTETRA.Core.Web.GlobalContext.Current.UserInfo.EmployeeId }, tran);
                // Zeroing the used amount makes the check above stop any second refund of this
                // order.
                db.Execute("update VtOrders set UseTravelCardBalance = 0 where OrdersCode = @code", new { code }, tran);
                tran.Commit();
                // The amount read before zeroing, which is the amount refunded.
                return order.UseTravelCardBalance;
            }
        }


        /// <summary>
        /// 同业、门店订单在 B2C 端的金额：出团日该产品的门市价乘人数；没有门市价时为 null
        /// </summary>
        public decimal? GetB2CMoney(string code, VtOrdersDetailModel detail)
        {
            // The product is detail.ProductCode when set, otherwise the order's InformationCode;
            // detail itself must not be null. Only quota rows on the leave date with StorePrice
            // above 0 count, and when several match, the highest price wins. Example: StorePrice
            // 1200 with 2 adults, 1 child and 0 old gives 3600.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<decimal?>("select q.StorePrice * (o.AdultNum + o.ChildNum + o.OldNum) from VtOrders o join HotQuota q on q.InformationNum = ifnull(@ProductCode, o.InformationCode) and q.Dates = o.LeaveDate"
                    + " where o.OrdersCode = @code and q.StorePrice > 0 order by q.StorePrice desc limit 1", new { code, detail.ProductCode });
        }

        /// <summary>
        /// 订单的第一条明细（编号取 DetailId）
        /// </summary>
        public VtOrdersDetailModel GetOrderDetail(string code)
        {
            // Takes the lowest DetailId and returns null when the order has no details.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtOrdersDetailModel>("select *, cast(DetailId as char) as OrderDetailCode from VtOrdersDetail where OrdersCode = @code order by DetailId limit 1", new { code });
        }
    }
}
