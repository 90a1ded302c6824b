/*
 * Holds one call-center member: numeric MemberId, member code, account, name, phones, email and
 * login name. LevelId is the level number and LevelName its text. CreatedBy and ModifiedBy are
 * plain strings, unlike the Guid creator fields elsewhere.
 */
namespace BELTETRA.Model.Member
{
    /// <summary>
    /// 呼叫中心的会员（CrmMember），CnName 即会员姓名
    /// </summary>
    public class MemberModel
    {
        public int MemberId { get; set; }
        public string MemCode { get; set; }
        public string AccountId { get; set; }
        public string CnName { get; set; }
        public string Mobile { get; set; }
        public string Tel { get; set; }
        public string Email { get; set; }
        public string LoginName { get; set; }
        /// <summary>会员级别（MemLevel）</summary>
        public int LevelId { get; set; }
        public string LevelName { get; set; }
        /// <summary>修改时页面带回的原手机号码</summary>
        public string PostCode { get; set; }
        public string CreatedBy { get; set; }
        public string ModifiedBy { get; set; }
    }
}
