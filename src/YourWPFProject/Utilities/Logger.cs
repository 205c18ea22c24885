using System;
using System.IO;
using System.Text.RegularExpressions;
using KosherPhoneBurner.Utilities;

namespace YourWPFProject.Utilities
{
    /// <summary>
    /// Logger class for logging messages to a file with log rotation capabilities.
    /// </summary>
    public static class Logger
    {
        private static readonly object _lock = new object(); // Lock for thread safety
        public static readonly string logDir;
        public static readonly string logFile;
        /// <summary>
        /// 5 * 1024 * 1024 = 5,242,880 bytes.
        /// </summary>
        private const long MAX_LOG_SIZE = 5 * 1024 * 1024; // 5 MB max log size

        /// <summary>
        /// Static constructor to initialize the log directory and ensure it exists.
        /// </summary>
        static Logger()
        {
            logDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "KosherPhoneBurner");
            logFile = Path.Combine(logDir, "log.txt");
            Directory.CreateDirectory(logDir); // Ensure directory exists
        }

        // Action delegate to update the log viewer
        public static Action<string> LogUpdated;

        /// <summary>
        /// Logs a message to the log file with the specified log level.
        /// Handles log file rotation if the maximum size is exceeded.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="level">The log level (Info, Warning, Error).</param>
        private static void Log(string message, LogLevel level)
        {
            // LogUpdated runs on the calling thread while the lock is still held.
            lock (_lock) // Ensure thread safety
            {
                // Prepare the log message format
                string logMessage = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{level}] {HidePacFilePath(message)}{Environment.NewLine}";

                // Handle log file rotation
                RotateLogFile();

                // Write the log message to the file
                File.AppendAllText(logFile, logMessage);

                // Update the log viewer in real-time
                LogUpdated?.Invoke(logMessage);
            }
        }

        /// <summary>
        /// Rotates the log file if it exceeds the maximum allowed size.
        /// </summary>
        private static void RotateLogFile()
        {
            // Rotation is checked before each append, so the file only moves once it is already
            // over the limit; the write that crosses 5 MB stays in it and the next message goes to
            // a fresh log.txt.
            if (File.Exists(logFile) && new FileInfo(logFile).Length > MAX_LOG_SIZE)
            {
                // The rotated name keeps the stem and inserts a second-resolution stamp, e.g.
                // log.txt becomes log_yyyyMMddHHmmss.txt.
                string rotatedFile = logFile.Replace(".txt", $"_{DateTime.Now:yyyyMMddHHmmss}.txt");
                File.Move(logFile, rotatedFile);
            }
        }

        // Log wrappers
        public static void info(string message) => Log(message, LogLevel.Info);
        public static void warn(string message) => Log(message, LogLevel.Warning);
        public static void error(string message) => Log(message, LogLevel.Error);

        /// <summary>
        /// Hides the PAC file path from log messages by replacing it with a placeholder.
        /// </summary>
        private static string HidePacFilePath(string output)
        {
            // Null or empty input is returned as is.
            if (string.IsNullOrEmpty(output)) return output;
            // Matches from "C:\" through ".pac", with optional surrounding brackets, ignoring
            // case; ".*" is greedy, so the span runs to the last ".pac" on the line.
            string pattern = @"(\[)?C:\\.*\.pac(\])?";
            return Regex.Replace(output, pattern, "[PAC_File]", RegexOptions.IgnoreCase);
        }
    }
}
