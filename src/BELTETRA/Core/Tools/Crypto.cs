using System;
using System.Text;

namespace BELTETRA.Core.Tools
{
    /// <summary>
    /// 文本编码
    /// </summary>
    public static class Crypto
    {
        /// <summary>
        /// 把文本按 UTF-8 编为 Base64
        /// </summary>
        public static string EnCodeString(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
        }
    }
}
