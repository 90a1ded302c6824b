/*
 * Appends exception text to one log file per day under App_Data/Logs, or under the app base
 * directory when the app is not hosted. Every overload ends in the overload that takes a title and
 * a type, with an empty title and Error as the defaults.
 */
using System;
using System.IO;
using System.Web.Hosting;

namespace BELTETRA.Core.Tools
{
    /// <summary>
    /// 异常日志：写入 App_Data/Logs 下按日期命名的文件
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// One lock shared by all writes, so concurrent requests in this process do not interleave
        /// their entries in the same file.
        /// </summary>
        private static readonly object Sync = new object();

        public static void WriteLog(this Exception ex)
        {
            ex.WriteLog(string.Empty, LogMessageType.Error);
        }

        public static void WriteLog(this Exception ex, LogMessageType type)
        {
            ex.WriteLog(string.Empty, type);
        }

        public static void WriteLog(this Exception ex, string title)
        {
            ex.WriteLog(title, LogMessageType.Error);
        }

        public static void WriteLog(this Exception ex, string title, LogMessageType type)
        {
            // MapPath returns null outside a hosted app, so the base directory is used instead.
            var root = HostingEnvironment.MapPath("~/App_Data") ?? AppDomain.CurrentDomain.BaseDirectory;
            var folder = Path.Combine(root, "Logs");
            lock (Sync)
            {
                Directory.CreateDirectory(folder);
                // Each entry is written as timestamp, type in brackets, title, a newline, the
                // exception's ToString and another newline; the file date uses local time.
                File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                    string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}{3}{4}{3}", DateTime.Now, type, title, Environment.NewLine, ex));
            }
        }

        public static void WriteErrorLog(this Exception ex)
        {
            ex.WriteLog(string.Empty, LogMessageType.Error);
        }
    }
}
