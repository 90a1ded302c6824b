/*
 * IsSum states start at 1, so the default value 0 is not a member.
 */
namespace BELTETRA.Model.Enum
{
    /// <summary>
    /// 订单价格处理状态（IsSum）
    /// </summary>
    public enum StateEnum
    {
        价格未自动处理 = 1,
        手动调价后 = 2
    }
}
