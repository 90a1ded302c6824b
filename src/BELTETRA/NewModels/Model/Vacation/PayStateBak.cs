/*
 * The numbers match the stored PayState values, so an unlisted number casts to a value with no
 * name.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 付款状态（VtOrders.PayState，字典 PayStateBak）
    /// </summary>
    public enum PayStateBak
    {
        未付款 = 1,
        已付款 = 2,
        部分付款 = 3,
        已出团 = 4
    }
}
