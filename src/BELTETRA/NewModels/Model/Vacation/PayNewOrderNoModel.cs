/*
 * One online payment against an order, identified by TradeNo and paid through PayChannel.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单的在线支付：IsArrive 0 确认中 1 已到账（DaozhangState）
    /// </summary>
    public class PayNewOrderNoModel
    {
        public int Id { get; set; }
        public string OrdersCode { get; set; }
        public string TradeNo { get; set; }
        /// <summary>支付渠道（PayChannel）</summary>
        public int PayChannel { get; set; }
        public decimal PayMoney { get; set; }
        public DateTime PayDate { get; set; }
        /// <summary>
        /// An unset IsArrive is 0, which means confirming. ArriveDate is nullable, so it can stay
        /// empty while IsArrive is 0.
        /// </summary>
        public int IsArrive { get; set; }
        public DateTime? ArriveDate { get; set; }
        public string ArriveByName { get; set; }
        /// <summary>以下不存储</summary>
        public string PayChannelName { get; set; }
        public string IsArriveName { get; set; }
        public string ProduceName { get; set; }
        /// <summary>
        /// TotalAccounts is a display total and is not derived from PayMoney in this class.
        /// </summary>
        public decimal TotalAccounts { get; set; }
    }
}
