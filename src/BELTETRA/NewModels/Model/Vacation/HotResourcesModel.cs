namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 资源
    /// </summary>
    public class HotResourcesModel
    {
        public string ResourcesCode { get; set; }
        public string ResourcesName { get; set; }
        /// <summary>供应商编号</summary>
        public string Supplier { get; set; }
    }
}
