using BELTETRA.Biz.Vacation.ManagerService;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 产品基本信息
    /// </summary>
    public class ProductBaseInfoService
    {
        /// <summary>
        /// 查看次数加一
        /// </summary>
        public int updateProductAttention(string informationCode)
        {
            return new ProductManagementService().updateProductAttention(informationCode);
        }
    }
}
