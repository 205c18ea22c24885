namespace KosherPhoneBurner.Utilities
{
    public enum LogLevel
    {
        /// <summary>
        /// Declared in rising severity, so the values run Info 0, Warning 1, Error 2.
        /// </summary>
        Info,
        Warning,
        Error
    }
}
