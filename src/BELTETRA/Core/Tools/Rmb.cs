/*
 * Money helpers for decimal amounts: away-from-zero rounding, two-decimal text and Chinese
 * uppercase amounts. ToCmycurD works in whole fen. It walks the digits from the highest down and
 * pairs each digit with a unit chosen by its distance from the right end.
 */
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
        public static decimal ToRound(this decimal value, int digits)
        {
            // Midpoints round away from zero, so 2.345 at 2 digits gives 2.35 and -2.345 gives
            // -2.35, where Math.Round's default would give 2.34.
            return Math.Round(value, digits, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 金额写成两位小数的文字，空为 0.00
        /// </summary>
        public static string ToCurrency(decimal? value)
        {
            return (value ?? 0m).ToString("0.00");
        }

        /// <summary>
        /// 金额的中文大写，如 1234.5 为 壹仟贰佰叁拾肆元伍角整
        /// </summary>
        public static string ToCmycurD(decimal value)
        {
            const string digits = "零壹贰叁肆伍陆柒捌玖";
            // Units are indexed by position from the right, with index 0 being fen. There are 15
            // entries, so the amount must have at most 15 fen digits, which means under 10^13
            // yuan.
            const string units = "分角元拾佰仟万拾佰仟亿拾佰仟万";
            var fen = (long)Math.Round(Math.Abs(value) * 100, MidpointRounding.AwayFromZero);
            if (fen == 0) return "零元整";
            var text = fen.ToString();
            var result = new System.Text.StringBuilder();
            var zero = false;
            for (int i = 0; i < text.Length; i++)
            {
                int d = text[i] - '0', pos = text.Length - 1 - i;
                var unit = units[pos];
                if (d == 0)
                {
                    zero = true;
                    // At a zero 元, 万 or 亿 digit, the unit is still written, but 万 is dropped right
                    // after 亿, so 100000000 gives 壹亿元整. The pending zero is cleared.
                    if (unit == '元' || unit == '万' || unit == '亿')
                    {
                        if (result.Length > 0 && !(unit == '万' && result[result.Length - 1] == '亿')) result.Append(unit);
                        else if (unit == '元') result.Append(unit);
                        zero = false;
                    }
                    continue;
                }
                // A skipped run of zeros becomes one 零, except straight after 元. For example, 1005
                // gives 壹仟零伍元整, while 1.05 gives 壹元伍分 with no 整.
                if (zero && result.Length > 0 && result[result.Length - 1] != '元') result.Append('零');
                zero = false;
                result.Append(digits[d]).Append(unit);
            }
            if (fen % 10 == 0) result.Append('整');
            return (value < 0 ? "负" : "") + result.ToString();
        }
    }
}
