namespace BELTETRA.Core.Tools
{
    public static class StringExtensions
    {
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
    }
}
