namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 产品
    /// </summary>
    public class HotInformationModel
    {
        public string InformationCode { get; set; }
        public string InformationName { get; set; }
        /// <summary>出发城市（字典 Departcity）</summary>
        public string Departcity { get; set; }
        /// <summary>出发城市名称（不存储）</summary>
        public string DepartcityValue { get; set; }
    }
}
