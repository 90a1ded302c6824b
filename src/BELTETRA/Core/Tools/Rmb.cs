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
    }
}
