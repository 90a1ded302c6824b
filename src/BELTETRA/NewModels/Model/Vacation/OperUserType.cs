namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单处理记录的操作人类型（VtOrdersRecord.OperateType，同 OrderRecordType）
    /// </summary>
    public enum OperUserType
    {
        System = 2
    }
}
