/*
 * One line of team income keyed by DetailCode. OrdersCode may be empty when the line is not tied
 * to an order.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 团子订单：团的一笔收入（附加收入记正数，扣减记负数），可归到团的一个订单
    /// </summary>
    public class TeamGroupDetailModel
    {
        public string DetailCode { get; set; }
        public string TeamNum { get; set; }
        public string OrdersCode { get; set; }
        /// <summary>类别：字典 TeamOrderType</summary>
        public int DetailType { get; set; }
        public string DetailName { get; set; }
        /// <summary>
        /// Money is signed, so summing a team's lines gives the net amount: an extra of +200 and a
        /// deduction of −50 give 150.
        /// </summary>
        public decimal Money { get; set; }
        public string Remark { get; set; }
        public DateTime CreateDate { get; set; }
        public BELTETRA.Core.Tools.SysDictionary DetailTypeValue { get; set; }
    }
}
