namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 增值订单明细的费用类型（VtAdditionOrderDetail.ExpenditureType）
    /// </summary>
    public enum ModifyOrderExpenditureType
    {
        AddProduct = 1,
        CancelOrder = 2
    }
}
