/*
 * Links an invoice code to a detail code. Isopenbill left at 0 reads as not yet billed.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 开票：发票与开票明细的对应
    /// </summary>
    public class VtFakturierungModel
    {
        public string InvoiceCode { get; set; }
        public string DetailCode { get; set; }
        /// <summary>是否已开票：1 是</summary>
        public int Isopenbill { get; set; }
    }
}
