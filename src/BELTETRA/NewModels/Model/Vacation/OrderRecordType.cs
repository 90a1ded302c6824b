/*
 * Tells whether a processing record came from a person (1) or from the system (2).
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单处理记录类型（VtOrdersRecord.OperateType）
    /// </summary>
    public enum OrderRecordType
    {
        操作人 = 1,
        系统 = 2
    }
}
