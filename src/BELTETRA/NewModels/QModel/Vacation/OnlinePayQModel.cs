/*
 * Carries the online-payment arrival page's filters and its three order lists.
 */
using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 在线支付到账：查询条件与确认中、已确认、查询三个列表
    /// </summary>
    public class OnlinePayQModel
    {
        /// <summary>
        /// All three lists start empty, so any list a request does not fill stays empty rather than
        /// null.
        /// </summary>
        public OnlinePayQModel()
        {
            ConfirmingList = new List<PayNewOrderNoModel>();
            ConfirmedList = new List<PayNewOrderNoModel>();
            QueryList = new List<PayNewOrderNoModel>();
        }

        public string OrdersCode { get; set; }
        public string TradeNo { get; set; }
        /// <summary>支付渠道（PayChannel），0 全部</summary>
        public int PayChannel { get; set; }
        /// <summary>0 确认中 1 已确认 -1 查询；另值查询全部列表</summary>
        public int QueryIsArrive { get; set; }
        public List<PayNewOrderNoModel> ConfirmingList { get; set; }
        public List<PayNewOrderNoModel> ConfirmedList { get; set; }
        public List<PayNewOrderNoModel> QueryList { get; set; }
    }
}
