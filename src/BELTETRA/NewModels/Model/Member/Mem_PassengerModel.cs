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
        /// <summary>来电会员的手机（页面带回，不保存）</summary>
        public string IDCard { get; set; }
        public string ModifiedBy { get; set; }
    }
}
