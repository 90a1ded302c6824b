/*
 * One day of a product's itinerary, keyed by TravelCode. Days gives the day number, so a three-day
 * product has rows for days 1 to 3.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 产品行程（每天一条）
    /// </summary>
    public class HotTravelModel
    {
        public string TravelCode { get; set; }
        /// <summary>产品编号</summary>
        public string InformationNum { get; set; }
        /// <summary>第几天</summary>
        public int Days { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        /// <summary>交通（字典 Traffic，逗号分隔）</summary>
        public string Traffic { get; set; }
        /// <summary>餐饮（字典 DietType，逗号分隔）</summary>
        public string Diet { get; set; }
        /// <summary>
        /// TrafficValue and DietVlaue are separate text fields. Nothing here derives them from the
        /// comma-separated codes in Traffic and Diet.
        /// </summary>
        public string TrafficValue { get; set; }
        public string DietVlaue { get; set; }
        /// <summary>行程内容（Content 读出）</summary>
        public string TravelContent { get; set; }
    }
}
