namespace BELTETRA.Model.Enum
{
    /// <summary>
    /// 订单付款状态
    /// </summary>
    public enum OrderPayStateEnum
    {
        订单已支付 = 2,
        超付 = 4
    }
}
