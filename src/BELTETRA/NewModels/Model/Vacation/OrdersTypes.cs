namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单领用状态：1 领用中 0 已放下
    /// </summary>
    public enum OrdersTypes
    {
        DeleteOrder = 0,
        GetOrder = 1
    }
}
