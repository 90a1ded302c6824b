namespace BELTETRA.Biz.Vacation.OrderManager
{
    /// <summary>
    /// 散拼订单主表
    /// </summary>
    public class VtOrdersService
    {
    }
}
