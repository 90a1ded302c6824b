namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 团队
    /// </summary>
    public class TeamGroupModel
    {
        public string GroupCode { get; set; }
        /// <summary>团号</summary>
        public string TramNum { get; set; }
    }
}
