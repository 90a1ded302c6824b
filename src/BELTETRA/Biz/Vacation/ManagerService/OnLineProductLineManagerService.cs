namespace BELTETRA.Biz.Vacation.ManagerService
{
    /// <summary>
    /// 线上线路产品
    /// </summary>
    public class OnLineProductLineManagerService
    {
    }
}
