/*
 * Mixes codes from different fields: 5 shares its number with OrderState 已完成, while 203, 503, 504
 * and 509 share numbers with OperateState.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 同业跟单用到的订单状态
    /// </summary>
    public enum OrderStates
    {
        BtobBusiness = 201,
        PhoneConfirm = 203,
        OrderCompleted = 5,
        YsCheck = 503,
        CgCheck = 504,
        Refunding = 509
    }
}
