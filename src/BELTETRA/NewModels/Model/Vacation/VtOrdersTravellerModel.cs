/*
 * Lists one traveller on an order, linked by OrdersCode, with name and spelled name, sex and
 * person-type codes, ID document and mobile number.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单的出行人
    /// </summary>
    public class VtOrdersTravellerModel
    {
        public int TravellerId { get; set; }
        public string OrdersCode { get; set; }
        public string Name { get; set; }
        public string PinYinName { get; set; }
        /// <summary>1 男 2 女</summary>
        public int Sex { get; set; }
        /// <summary>
        /// CertifyType is a plain int code with no enum here; CertifyNo holds the matching document
        /// number.
        /// </summary>
        public int CertifyType { get; set; }
        public string CertifyNo { get; set; }
        public string Mobile { get; set; }
        /// <summary>1 成人 2 儿童 3 老人</summary>
        public int PersonType { get; set; }
        public int IsSingleRoom { get; set; }
    }
}
