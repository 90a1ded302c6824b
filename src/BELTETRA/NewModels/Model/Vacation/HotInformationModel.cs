namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 产品
    /// </summary>
    public class HotInformationModel
    {
        public string InformationCode { get; set; }
        public string InformationName { get; set; }
        /// <summary>产品类型（字典 ProductType）</summary>
        public int Type { get; set; }
        /// <summary>线路类别（字典 LineClass）</summary>
        public int ProductType { get; set; }
    }
}
