/*
 * Lenient conversions from object to int, DateTime, decimal and a date string, which return a
 * fallback value instead of throwing when the input is null or cannot be parsed.
 */
using System;

namespace BELTETRA.Core.Tools
{
    /// <summary>
    /// 类型转换
    /// </summary>
    public static class Convertor
    {
        /// <summary>
        /// 转为整数，不能转换时为 0
        /// </summary>
        public static int ToInt(object value)
        {
            int result;
            // Leading and trailing spaces are trimmed; "12.5" fails int parsing and gives 0.
            return value != null && int.TryParse(value.ToString().Trim(), out result) ? result : 0;
        }

        /// <summary>
        /// 转为日期，不能转换时为 DateTime.MinValue
        /// </summary>
        public static System.DateTime ToDateTime(object value)
        {
            // A null value gives MinValue at once, without going through the string conversion.
            return value == null ? System.DateTime.MinValue : value.ToString().ToDateTime();
        }

        /// <summary>
        /// 转为金额，不能转换时为 defaultValue
        /// </summary>
        public static decimal ToDecimal(object value, decimal defaultValue)
        {
            decimal result;
            // TryParse uses the current culture, so the accepted decimal separator depends on the
            // server's culture settings.
            return value != null && decimal.TryParse(value.ToString().Trim(), out result) ? result : defaultValue;
        }

        /// <summary>
        /// 日期写成 yyyy-MM-dd，空时为空串
        /// </summary>
        public static string ToDateFormat(System.DateTime? value)
        {
            return value == null ? "" : value.Value.ToString("yyyy-MM-dd");
        }
    }
}
