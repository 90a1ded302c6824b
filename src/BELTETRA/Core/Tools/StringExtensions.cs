/*
 * Extension helpers that turn raw strings into trimmed text, ints and dates, giving fallback
 * values instead of throwing.
 */
using System;

namespace BELTETRA.Core.Tools
{
    public static class StringExtensions
    {
        /// <summary>
        /// Because this is an extension method, it can be called on a null reference and then
        /// returns true.
        /// </summary>
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static string ToTrim(this string value)
        {
            return value == null ? string.Empty : value.Trim();
        }

        /// <summary>
        /// 转为整数，不能转换时为 0
        /// </summary>
        public static int ToInt(this string value)
        {
            return Convertor.ToInt(value);
        }

        /// <summary>
        /// 转为日期，不能转换时为 DateTime.MinValue
        /// </summary>
        public static DateTime ToDateTime(this string value)
        {
            DateTime date;
            // TryParse uses the current culture. MinValue marks failure, so test the result
            // against it.
            return DateTime.TryParse(value, out date) ? date : DateTime.MinValue;
        }

        /// <summary>
        /// 整数（如枚举值字段）按原值
        /// </summary>
        public static int ToInt(this int value)
        {
            return value;
        }
    }
}
