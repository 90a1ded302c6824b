
namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 供应商管理
    /// </summary>
    public class SupplierManageService
    {
    }
}
