/*
 * Order operation states with fixed, non-sequential numbers 601, 604 and 607.
 */
namespace BELTETRA.Model.Enum
{
    /// <summary>
    /// 门店签单的订单操作状态
    /// </summary>
    public enum OrderStateEnum
    {
        已确认 = 601,
        出团通知 = 604,
        退款中 = 607
    }
}
