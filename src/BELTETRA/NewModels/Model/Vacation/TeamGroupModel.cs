namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 团队
    /// </summary>
    public class TeamGroupModel
    {
        /// <summary>团号</summary>
        public string TramNum { get; set; }
    }
}
