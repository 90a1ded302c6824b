/*
 * Holds one frequent contact saved under a member AccountId: name, pinyin spelling, phones, email,
 * address, sex, birthday and identity documents. Document data is spread over CardNum, CertifyType
 * with CertifyNo, and HuZhaoCard, each kept separately. Sex and CertifyType are nullable ints, so
 * an unset value is null, not 0.
 */
using System;

namespace BELTETRA.NewModels.Model.Member
{
    /// <summary>
    /// 会员的常用联系人
    /// </summary>
    public class Mem_PassengerModel
    {
        public int PassengerId { get; set; }
        public string AccountId { get; set; }
        public string Name { get; set; }
        public string PinYin { get; set; }
        public string Mobile { get; set; }
        /// <summary>证件号码</summary>
        public string CardNum { get; set; }
        /// <summary>1 男 2 女</summary>
        public int? Sex { get; set; }
        public DateTime? Birthday { get; set; }
        /// <summary>证件类型（CardType）</summary>
        public int? CertifyType { get; set; }
        public string CertifyNo { get; set; }
        /// <summary>护照号码</summary>
        public string HuZhaoCard { get; set; }
        public string Tel { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        /// <summary>来电会员的手机（页面带回，不保存）</summary>
        public string IDCard { get; set; }
        public string ModifiedBy { get; set; }
    }
}
