namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 资源类型（字典 ResourcesType 的键）
    /// </summary>
    public enum ProductResourceType
    {
        Hotel = 1
    }
}
