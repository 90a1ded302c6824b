/*
 * Mirrors PassengerModel field by field, except that Birthday is text rather than DateTime?. A
 * missing birthday is therefore a null string, and a date must be written as yyyy-MM-dd when
 * copied across.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 出行人（生日为 yyyy-MM-dd 文本，供页面选用）
    /// </summary>
    public class PassengerComm
    {
        public int Id { get; set; }
        public string AccountId { get; set; }
        public string Name { get; set; }
        public string PinYinName { get; set; }
        public int? Sex { get; set; }
        public string Birthday { get; set; }
        public string IDCard { get; set; }
        public string HuZhaoCard { get; set; }
        public int? CertifyType { get; set; }
        public string CertifyNo { get; set; }
        public string Mobile { get; set; }
        public string Tel { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
    }
}
