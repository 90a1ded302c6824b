/*
 * Wraps the message in a new Exception and logs it as an error through
 * ExceptionExtensions.WriteLog, using the message as the title.
 */
using System;

namespace BELTETRA.Core.Tools
{
    /// <summary>
    /// 错误日志：与异常日志写入同一文件
    /// </summary>
    public static class ErrHandler
    {
        public static void WriteError(string message)
        {
            new Exception(message).WriteLog(message, LogMessageType.Error);
        }
    }
}
