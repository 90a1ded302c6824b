namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 支付方式（VtOrders.PayType，字典 PayType）：预订写入 1 现付或 2 月结
    /// </summary>
    public enum PayType
    {
        现付 = 1,
        月结 = 2,
        在线支付 = 3
    }
}
