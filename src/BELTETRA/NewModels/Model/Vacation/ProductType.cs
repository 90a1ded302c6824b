/*
 * Keys of dictionary ProductType, running from 1 for domestic to 7 for other. An unset int field
 * reads as 0, which has no name here.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 产品类型（HotInformation.ProductType、VtOrders.ProductType，字典 ProductType）
    /// </summary>
    public enum ProductType
    {
        国内游 = 1,
        出境游 = 2,
        自由行 = 3,
        门票 = 4,
        酒店综述 = 5,
        交通 = 6,
        其他 = 7
    }
}
