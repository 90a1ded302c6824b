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
            var code = par.First(p => p.Name == "OrdersCode").DefaultValue;
            var sets = par.Where(p => p.Name != "OrdersCode" && Regex.IsMatch(p.Name, "^[A-Za-z]+$")).ToList();
            if (sets.Count == 0) return 0;
            var args = new DynamicParameters();
            args.Add("OrdersCode", code);
            foreach (var p in sets)
                args.Add(p.Name, string.IsNullOrEmpty(p.DefaultValue) ? null : p.DefaultValue);
            using (var db = DBTools.Open())
                return db.Execute("update VtOrders set " + string.Join(", ", sets.Select(p => p.Name + " = @" + p.Name)) + " where OrdersCode = @OrdersCode", args);
        }

        public int UpdateOrderOperateState(string code, int state)
        {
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
                var order = db.QueryFirstOrDefault<VtOrdersModel>("select * from VtOrders where OrdersCode = @code and IsClearBit = 0 for update", new { code }, tran);
                if (order == null) return 0;
                var persons = order.AdultNum + order.ChildNum + order.OldNum;
                db.Execute("update HotQuota set UsedQuota = greatest(UsedQuota - @persons, 0) where InformationNum = @InformationCode and ChannelsCode = @ChannelsCode and Dates = @LeaveDate",
                    new { persons, order.InformationCode, order.ChannelsCode, order.LeaveDate }, tran);
                db.Execute("update VtOrders set IsClearBit = 1 where OrdersCode = @code", new { code }, tran);
                tran.Commit();
                return persons;
            }
        }
    

        /// <summary>
        /// 退回订单所用的旅游卡金额到会员账户（一次）
        /// </summary>
        public int OutTravelCardMoeny(string code)
        {
            using (var db = DBTools.Open())
            using (var tran = db.BeginTransaction())
            {
                var order = db.QueryFirstOrDefault<VtOrdersModel>("select * from VtOrders where OrdersCode = @code for update", new { code }, tran);
                if (order == null || order.MemberId == null || order.UseTravelCardBalance <= 0) return 0;
                var n = db.Execute("update MemAccount a join CrmMember m on m.AccountId = a.AccountId set a.TravelCardBalance = a.TravelCardBalance + @UseTravelCardBalance where m.MemberId = @MemberId", new { order.UseTravelCardBalance, order.MemberId }, tran);
                db.Execute("update VtOrders set UseTravelCardBalance = 0 where OrdersCode = @code", new { code }, tran);
                tran.Commit();
                return n;
            }
        }
    }
}
