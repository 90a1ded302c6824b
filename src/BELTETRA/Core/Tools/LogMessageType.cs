namespace BELTETRA.Core.Tools
{
    public enum LogMessageType
    {
        Info,
        Error,
        Fatal,
        FAIL
    }
}
