/*
 * Passes product view-count and product lookup requests to a new ProductManagementService for each
 * call, and holds no state of its own.
 */
using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.NewModels.Model.Vacation;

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
            // Returns the count reported by the management service.
            return new ProductManagementService().updateProductAttention(informationCode);
        }

        /// <summary>
        /// 按编号取产品（填入 model 并返回）
        /// </summary>
        public HotInformationModel GetProductBaseInfoByCode(HotInformationModel model)
        {
            return new ProductManagementService().GetProductBaseInfoByCode(model);
        }

        /// <summary>
        /// Gives the same result as GetProductBaseInfoByCode.
        /// </summary>
        public HotInformationModel GetInfoByCode(HotInformationModel model)
        {
            return GetProductBaseInfoByCode(model);
        }
    }
}
