/*
 * Wraps the StateType enum of record operation types. Order is 1.
 */
namespace BELTETRA.NewModels.Model
{
    /// <summary>
    /// 订单处理记录（VtOrdersRecord.OperateType）
    /// </summary>
    public class OrderRecordState
    {
        public enum StateType
        {
            Order = 1
        }
    }
}
