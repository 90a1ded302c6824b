namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 产品
    /// </summary>
    public class HotInformationModel
    {
        public string InformationCode { get; set; }
        public string InformationName { get; set; }
        public int State { get; set; }
    }
}
