namespace BELTETRA.Model.Member
{
    /// <summary>
    /// 会员账户：积分与旅游卡余额
    /// </summary>
    public class AccountModel
    {
        public string AccountId { get; set; }
        public int Points { get; set; }
        public int TotalPoints { get; set; }
        public int ConsumePoints { get; set; }
        public decimal TravelCardBalance { get; set; }
    }
}
