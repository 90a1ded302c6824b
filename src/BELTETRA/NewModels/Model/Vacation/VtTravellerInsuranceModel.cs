/*
 * Links a traveller on an order to an insurance add-on, by SubjoinProductCode, and stores its
 * policy number.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 游客的保险（附加产品）与保单号
    /// </summary>
    public class VtTravellerInsuranceModel
    {
        /// <summary>
        /// TravellerId and OrdersCode together tie the row to a VtOrdersTravellerModel.
        /// </summary>
        public int TravellerId { get; set; }
        public string OrdersCode { get; set; }
        public string SubjoinProductCode { get; set; }
        public string InsuranceNo { get; set; }
        /// <summary>游客姓名（不存储）</summary>
        public string Name { get; set; }
        /// <summary>证件号（不存储）</summary>
        public string CertifyNo { get; set; }
        /// <summary>保险名称（不存储）</summary>
        public string SubjoinProductName { get; set; }
    }
}
