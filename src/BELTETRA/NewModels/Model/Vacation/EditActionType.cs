/*
 * Add is 0, the enum default, so an unset value means Add.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 编辑方式
    /// </summary>
    public enum EditActionType
    {
        Add = 0,
        Update = 1
    }
}
