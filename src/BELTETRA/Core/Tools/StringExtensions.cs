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
    }
}
