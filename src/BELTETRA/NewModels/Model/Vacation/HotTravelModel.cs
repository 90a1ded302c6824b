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
    }
}
