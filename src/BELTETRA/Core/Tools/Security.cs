/*
 * Encrypts text with TripleDES under a fixed Key and IV and returns Base64. ToDecrypt reverses
 * this, so both methods must share the same Key, IV and UTF-8 encoding. Equal input always yields
 * equal output.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace BELTETRA.Core.Tools
{
    /// <summary>
    /// 登录密码的加密存储（TripleDES，Base64 文本）
    /// </summary>
    public static class Security
    {
        /// <summary>
        /// TripleDES needs a 16 or 24 byte key and an 8 byte IV. Changing these strings' lengths
        /// makes CreateEncryptor throw, and changing their content means earlier output no longer
        /// decrypts.
        /// </summary>
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("BELTETRA.Vacation.Key.24");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("Vacation");

        public static string ToEncrypt(string text)
        {
            using (var des = TripleDES.Create())
            using (var encryptor = des.CreateEncryptor(Key, IV))
            {
                var bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public static string ToDecrypt(string text)
        {
            using (var des = TripleDES.Create())
            using (var decryptor = des.CreateDecryptor(Key, IV))
            {
                var bytes = Convert.FromBase64String(text ?? string.Empty);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }
    }
}
