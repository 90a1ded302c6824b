/*
 * Reads and writes the VtProceedsRefund rows that record money received on or refunded from an
 * order, each row tied to its order by OrdersCode. Every call opens its own connection. Reads
 * return rows in Id order, optionally narrowed to one currency. Insert copies the newer fields
 * into the legacy columns before writing, so both column sets hold the same values.
 */
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.OrderManager
{
    /// <summary>
    /// 订单收款与退款记录
    /// </summary>
    public class VtProceedsRefundService
    {
        public List<VtProceedsRefundModel> GetListByOrderCode(string code)
        {
            // Without a currency filter every row of the order comes back, whatever its currency;
            // an unknown code yields an empty list.
            using (var db = DBTools.Open())
                return db.Query<VtProceedsRefundModel>("select * from VtProceedsRefund where OrdersCode = @code order by Id", new { code }).ToList();
        }
    

        /// <summary>
        /// 订单某一币种的收退款
        /// </summary>
        public List<VtProceedsRefundModel> GetListByOrderCode(string code, int currencyType)
        {
            using (var db = DBTools.Open())
                return db.Query<VtProceedsRefundModel>("select * from VtProceedsRefund where OrdersCode = @code and CurrencyType = @currencyType order by Id", new { code, currencyType }).ToList();
        }

        /// <summary>
        /// 记一笔收款或退款：OpType 1 收款 2 退款，金额为 ReceiveRefundSum
        /// </summary>
        public int Insert(VtProceedsRefundModel model)
        {
            // ProceedsType, Money, OperateName and OperateDate mirror OpType, ReceiveRefundSum,
            // ChargerName and ProceedsRefundDate. The model passed in is changed in place. A null
            // ReceiveRefundSum is stored as Money 0, while the ReceiveRefundSum column itself
            // stays null.
            model.ProceedsType = model.OpType;
            model.Money = model.ReceiveRefundSum ?? 0;
            model.OperateName = model.ChargerName;
            model.OperateDate = model.ProceedsRefundDate;
            // Returns the affected row count from Execute, which is 1 when the insert succeeds.
            using (var db = DBTools.Open())
                return db.Execute("insert into VtProceedsRefund (OrdersCode, ProceedsType, Money, OperateName, OperateDate, ProceedsRefundCode, OrdersDetailCode, OpType, ChargerId, ChargerName, Type, ProceedsChannel, IsPay, IsReceive, ReceiveRefundSum, ProceedsRefundDate, AddSum, ProceedsRefundType, ExpenditureType)"
                    + " values (@OrdersCode, @ProceedsType, @Money, @OperateName, @OperateDate, @ProceedsRefundCode, @OrdersDetailCode, @OpType, @ChargerId, @ChargerName, @Type, @ProceedsChannel, @IsPay, @IsReceive, @ReceiveRefundSum, @ProceedsRefundDate, @AddSum, @ProceedsRefundType, @ExpenditureType)", model);
        }
    }
}
