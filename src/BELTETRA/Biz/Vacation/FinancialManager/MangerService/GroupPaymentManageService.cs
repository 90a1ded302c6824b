namespace BELTETRA.Biz.Vacation.FinancialManager.MangerService
{
    /// <summary>
    /// 团款付款审批
    /// </summary>
    public class GroupPaymentManageService
    {
    }
}
