namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 支付方式（VtOrders.PayType，字典 PayType）
    /// </summary>
    public enum PayType
    {
        门店支付 = 1,
        在线支付 = 2,
        银行转账 = 3
    }
}
