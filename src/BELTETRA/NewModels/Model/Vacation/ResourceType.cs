namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 产品类型（字典 ProductType 的键）
    /// </summary>
    public enum ResourceType
    {
        Domestic = 1,
        International = 2,
        FreeDay = 3
    }
}
