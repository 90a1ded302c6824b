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
        /// <summary>资源类型（字典 ResourcesType）</summary>
        public int ResourcesType { get; set; }
        /// <summary>资源类型名称（不存储）</summary>
        public string ResourcesTypeValue { get; set; }
        /// <summary>1 固定资源，2 非固定</summary>
        public int IsFixed { get; set; }
        /// <summary>1 有效，0 无效</summary>
        public int IsValid { get; set; }
    }
}
