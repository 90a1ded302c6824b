/*
 * One points change for an account. EventSource holds the key from whichever dictionary EventType
 * selects, and EventSourceName holds its text. Points and Amount carry the points and the decimal
 * figure.
 */
using System;

namespace BELTETRA.NewModels.Model.Member
{
    /// <summary>
    /// 会员积分变动：EventType 1 增加（字典 AddPointEventSource），2 扣减（字典 ReducePointEventSource）
    /// </summary>
    public class HisMemberPointsEventModel
    {
        public int EventId { get; set; }
        public string AccountId { get; set; }
        public int EventType { get; set; }
        public string EventSource { get; set; }
        public string EventSourceName { get; set; }
        public int Points { get; set; }
        public decimal Amount { get; set; }
        public string Remark { get; set; }
        public DateTime CreatedDate { get; set; }
        public string CreatedBy { get; set; }
    }
}
