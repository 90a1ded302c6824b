using System;

namespace BELTETRA.Core.Tools
{
    /// <summary>
    /// 金额
    /// </summary>
    public static class Rmb
    {
        /// <summary>
        /// 四舍五入到 digits 位小数
        /// </summary>
        public static decimal ToRound(decimal value, int digits)
        {
            return Math.Round(value, digits, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 金额写成两位小数的文字，空为 0.00
        /// </summary>
        public static string ToCurrency(decimal? value)
        {
            return (value ?? 0m).ToString("0.00");
        }
    }
}
