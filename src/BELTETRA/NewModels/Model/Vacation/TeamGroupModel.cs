namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 团（编号为产品编号_yyMMdd）
    /// </summary>
    public class TeamGroupModel
    {
        public string TeamGroupCode { get; set; }
        /// <summary>团号</summary>
        public string TramNum { get; set; }
    }
}
