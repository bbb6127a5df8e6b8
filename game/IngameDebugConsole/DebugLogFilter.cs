namespace IngameDebugConsole
{
    /// <summary>
    /// Filter for log types
    /// </summary>
    public enum DebugLogFilter
    {
        None = 0,
        Info = 1 << 0,
        Warning = 1 << 1,
        Error = 1 << 2,
        All = Info | Warning | Error
    }
}
