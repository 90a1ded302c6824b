/*
 * Lists and confirms receipt of online payments held in PayNewOrderNo. Reads join each payment to
 * its VtOrders row for product name and order total. They then pass through Names, which turns
 * PayChannel and IsArrive into display text from the XML dictionary at xmlPath. The two confirm
 * methods mark unreceived payments as received, stamping the database time and the current user's
 * name.
 */
using System;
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
    /// 在线支付到账确认
    /// </summary>
    public class OnlinePayManageService
    {
        /// <summary>
        /// An inner join: a payment whose OrdersCode has no VtOrders row is never returned by
        /// either read.
        /// </summary>
        private const string Select = "select n.*, o.ProduceName, o.TotalAccounts from PayNewOrderNo n join VtOrders o on o.OrdersCode = n.OrdersCode";

        /// <summary>
        /// 某到账状态（-1 全部）的在线支付，按订单号、交易号（包含）与支付渠道（0 全部）
        /// </summary>
        public List<PayNewOrderNoModel> QueryOnlinePay(OnlinePayQModel qModel, string xmlPath, int isArrive)
        {
            // A null query model is replaced by a default one so its properties can be read.
            qModel = qModel ?? new OnlinePayQModel();
            // isArrive -1 and PayChannel 0 switch their clauses off, as do null order and trade
            // numbers. ToList forces the lazy Names pass before the result leaves the method.
            using (var db = DBTools.Open())
                return Names(db.Query<PayNewOrderNoModel>(Select + " where (@isArrive = -1 or n.IsArrive = @isArrive)"
                    + " and (@OrdersCode is null or n.OrdersCode like concat('%', @OrdersCode, '%')) and (@TradeNo is null or n.TradeNo like concat('%', @TradeNo, '%'))"
                    + " and (@PayChannel = 0 or n.PayChannel = @PayChannel) order by n.Id desc", new { isArrive, qModel.OrdersCode, qModel.TradeNo, qModel.PayChannel }), xmlPath).ToList();
        }

        /// <summary>
        /// 按交易号批量确认到账
        /// </summary>
        public int UpdateDaoZhangStatusAll(string[] tradeNos)
        {
            // Only rows still at IsArrive 0 change, so a payment already confirmed keeps its first
            // ArriveDate and ArriveByName. The result counts rows actually changed and can be
            // lower than the number of trade numbers; Dapper expands the array into an in-list.
            using (var db = DBTools.Open())
                return db.Execute("update PayNewOrderNo set IsArrive = 1, ArriveDate = now(), ArriveByName = @name where IsArrive = 0 and TradeNo in @tradeNos",
                    new { tradeNos, name = BELTETRA.Core.Web.GlobalContext.Current.UserInfo.Name });
        }

        public int UpdateDaoZhangStatus(PayNewOrderNoModel model)
        {
            // Same guard for one Id: returns 0 when the payment is already confirmed or the Id is
            // unknown.
            using (var db = DBTools.Open())
                return db.Execute("update PayNewOrderNo set IsArrive = 1, ArriveDate = now(), ArriveByName = @name where IsArrive = 0 and Id = @Id",
                    new { model.Id, name = BELTETRA.Core.Web.GlobalContext.Current.UserInfo.Name });
        }

        /// <summary>
        /// 按 Id 取在线支付（isArrive 为所在列表）
        /// </summary>
        public PayNewOrderNoModel GetPayNewOrderNoByPayInCode(PayNewOrderNoModel model, int isArrive, string xmlPath)
        {
            using (var db = DBTools.Open())
                return Names(db.Query<PayNewOrderNoModel>(Select + " where n.Id = @Id", new { model.Id }), xmlPath).FirstOrDefault() ?? model;
        }

        /// <summary>
        /// A lazy iterator: lookups run only as the caller enumerates, so FirstOrDefault fills just
        /// the first row.
        /// </summary>
        private static IEnumerable<PayNewOrderNoModel> Names(IEnumerable<PayNewOrderNoModel> list, string xmlPath)
        {
            var xml = new XMLTools(xmlPath);
            foreach (var item in list)
            {
                // A key missing from the dictionary yields the Value of a new, empty SysDictionary
                // rather than throwing.
                item.PayChannelName = (xml.GetDictionary("PayChannel", item.PayChannel.ToString()) ?? new SysDictionary()).Value;
                item.IsArriveName = (xml.GetDictionary("DaozhangState", item.IsArrive.ToString()) ?? new SysDictionary()).Value;
                yield return item;
            }
        }
    }
}
