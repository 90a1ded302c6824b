/*
 * The values 1 and 11 are stored as ints, so any other stored number has no name here.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 增值订单收退款的费用类型（VtProceedsRefund.ExpenditureType）
    /// </summary>
    public enum ModifyOrderExpenditureType
    {
        AddProduct = 1,
        CancelOrder = 11
    }
}
