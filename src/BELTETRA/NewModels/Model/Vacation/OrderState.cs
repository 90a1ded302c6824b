/*
 * Cancel is an alias for 3 (订单取消), so both names compare equal.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单状态（VtOrders.OrderState，字典 OrderState）：预订写入 1
    /// </summary>
    public enum OrderState
    {
        新订单 = 1,
        处理中 = 2,
        订单取消 = 3,
        已出团 = 4,
        已完成 = 5,
        出团通知单 = 6,

        Cancel = 订单取消
    }
}
