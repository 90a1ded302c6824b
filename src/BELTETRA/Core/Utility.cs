namespace BELTETRA.Core
{
    /// <summary>
    /// 金额、数字的显示
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// 两位小数，空时为 0.00
        /// </summary>
        public static string ShowMoney(decimal? value)
        {
            return (value ?? 0).ToString("0.00");
        }

        /// <summary>
        /// 去掉末尾的 0，空时为 0
        /// </summary>
        public static string ShowDouble(decimal? value)
        {
            return (value ?? 0).ToString("0.######");
        }
    }
}
