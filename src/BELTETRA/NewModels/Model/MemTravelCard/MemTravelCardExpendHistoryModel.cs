/*
 * One travel-card movement for an account, with phone, product type and its display text, related
 * order code and remark. UsedCardPrice is the signed amount and AccountBalance is optional.
 * ExpendDate is kept apart from OperateDate, and the operator is a Guid.
 */
using System;

namespace BELTETRA.NewModels.Model.MemTravelCard
{
    /// <summary>
    /// 旅游卡收支明细：UsedCardPrice 为负数时是消费
    /// </summary>
    public class MemTravelCardExpendHistoryModel
    {
        public int HistoryId { get; set; }
        public string AccountId { get; set; }
        public string Mobile { get; set; }
        /// <summary>产品类型（字典 ProductTypeTravelCard）</summary>
        public int? ProductType { get; set; }
        public string ProductTypeName { get; set; }
        public decimal UsedCardPrice { get; set; }
        public decimal? AccountBalance { get; set; }
        public string OrdersCode { get; set; }
        public string Remark { get; set; }
        public DateTime ExpendDate { get; set; }
        public Guid OperateBy { get; set; }
        public DateTime OperateDate { get; set; }
    }
}
