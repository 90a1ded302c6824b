namespace BELTETRA.Model.Member
{
    /// <summary>
    /// 会员（来电弹屏时放入会话的在线会员）
    /// </summary>
    public class MemberModel
    {
        public int MemberId { get; set; }
        public string AccountId { get; set; }
        public string CnName { get; set; }
        public string Mobile { get; set; }
    }
}
