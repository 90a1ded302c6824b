
namespace BELTETRA.Biz.Vacation.FinancialManager
{
    /// <summary>
    /// 订单资源审核
    /// </summary>
    public class VTResourceCheckService
    {
    }
}
