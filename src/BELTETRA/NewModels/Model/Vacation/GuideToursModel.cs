/*
 * Holds one team's itinerary HTML under TeamCode. Id is the row number and ProductCode is extra
 * display data.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 导游排团单：团的行程 HTML
    /// </summary>
    public class GuideToursModel
    {
        public int Id { get; set; }
        public string TeamCode { get; set; }
        public string GuideTours { get; set; }
        /// <summary>产品编号（不存储）</summary>
        public string ProductCode { get; set; }
    }
}
