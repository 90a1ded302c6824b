namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 退款申请的审核结果（VtRequestRefund.PayoutState）：1 通过退款，2 不退款
    /// </summary>
    public enum PayoutOperateState
    {
        Refunded = 1,
        NotRefunded = 2
    }
}
