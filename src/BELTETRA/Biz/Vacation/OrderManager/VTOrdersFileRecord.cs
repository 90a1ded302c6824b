
namespace BELTETRA.Biz.Vacation.OrderManager
{
    /// <summary>
    /// 订单附件上传记录
    /// </summary>
    public class VTOrdersFileRecord
    {
    }
}
