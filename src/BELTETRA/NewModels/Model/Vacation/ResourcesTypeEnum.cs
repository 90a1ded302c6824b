namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 资源类型（HotResources.ResourcesType，字典 ResourcesType）：外购线路为地接
    /// </summary>
    public enum ResourcesTypeEnum
    {
        FixedElement = 4
    }
}
