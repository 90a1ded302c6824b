namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 团附加信息
    /// </summary>
    public class TeamGroupDetailModel
    {
        public string TeamNum { get; set; }
        public string Remark { get; set; }
    }
}
