namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 资源
    /// </summary>
    public class HotResourcesModel
    {
        public int ResourcesId { get; set; }
        public string ResourcesCode { get; set; }
        public string ResourcesName { get; set; }
        /// <summary>供应商编号</summary>
        public string Supplier { get; set; }
        /// <summary>资源类型（字典 ResourcesType）</summary>
        public int ResourcesType { get; set; }
        /// <summary>是否固定资源：YesOrNo</summary>
        public int IsFixed { get; set; }
    }
}
