/*
 * An add-on product held as a code and display-name pair, with no price or stock here.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 附加产品
    /// </summary>
    public class HotSubjoinProductModel
    {
        public string SubjoinProductCode { get; set; }
        public string SubjoinProductName { get; set; }
    }
}
