namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 领用记录状态（VtOrdersGet.OrdersGetState）：0 历史，1 正在领用
    /// </summary>
    public enum OrderGetState
    {
        历史 = 0,
        正常订单 = 1
    }
}
