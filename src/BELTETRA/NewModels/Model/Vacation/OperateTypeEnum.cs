/*
 * Holds the single op-state number 17, used when a modify operation is recorded.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 团队操作记录的操作类型（TeamOperateRecord.OpState）
    /// </summary>
    public enum OperateTypeEnum
    {
        ModifyOperate = 17
    }
}
