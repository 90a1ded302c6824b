namespace BELTETRA.Biz.Vacation.GroupManager.MangerService
{
    /// <summary>
    /// 订单游客
    /// </summary>
    public class OrderTravellManagerService
    {
    }
}
