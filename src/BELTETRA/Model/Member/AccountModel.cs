namespace BELTETRA.Model.Member
{
    /// <summary>
    /// 会员账户：积分、等级、旅游卡余额
    /// </summary>
    public class AccountModel
    {
        public int MemberId { get; set; }
        public int Points { get; set; }
        public int LevelId { get; set; }
        public decimal TravelCardBalance { get; set; }
    }
}
