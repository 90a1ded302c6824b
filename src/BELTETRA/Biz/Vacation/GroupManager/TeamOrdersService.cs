
namespace BELTETRA.Biz.Vacation.GroupManager
{
    /// <summary>
    /// 团队订单
    /// </summary>
    public class TeamOrdersService
    {
    }
}
