/*
 * Holds a member's account figures: current, total and consumed points, level and travel card
 * balance, linked by MemberId and AccountId.
 */
namespace BELTETRA.Model.Member
{
    /// <summary>
    /// 会员账户：积分、等级与旅游卡余额
    /// </summary>
    public class AccountModel
    {
        public int MemberId { get; set; }
        public string AccountId { get; set; }
        public int Points { get; set; }
        public int TotalPoints { get; set; }
        public int ConsumePoints { get; set; }
        /// <summary>会员级别（取自会员）</summary>
        public int LevelId { get; set; }
        public decimal TravelCardBalance { get; set; }
    }
}
