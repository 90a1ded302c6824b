namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单收款状态（VtOrders.PayState，字典 PayState）
    /// </summary>
    public enum OrderPayState
    {
        PaidAccounts = 2,
        Refund = 4
    }
}
