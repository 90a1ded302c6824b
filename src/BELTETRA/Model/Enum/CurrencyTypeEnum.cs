namespace BELTETRA.Model.Enum
{
    /// <summary>
    /// 币种
    /// </summary>
    public enum CurrencyTypeEnum
    {
        人民币 = 1
    }
}
