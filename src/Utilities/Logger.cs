using System;
using System.IO;
using System.Text.RegularExpressions;

namespace KosherPhoneBurner.Utilities {
    public static class Logger {
        private static readonly object _lock = new object();

        public static readonly string logDir;
        public static readonly string logFile;

        private const long MAX_LOG_SIZE = 5L * 1024 * 1024;

        static Logger() {
            logDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "KosherPhoneBurner");
            logFile = Path.Combine(logDir, "log.txt");

            Directory.CreateDirectory(logDir);
        }

        private static void Log(string message, LogLevel level) {
            lock (_lock) {
                string entry = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{level}] {HidePacFilePath(message)}{Environment.NewLine}";

                RotateLogFile();
                File.AppendAllText(logFile, entry);
                LogUpdated?.Invoke(entry);
            }
        }

        private static void RotateLogFile() {
            if (File.Exists(logFile) && new FileInfo(logFile).Length > MAX_LOG_SIZE) {
                string archivePath = Path.Combine(logDir, $"log_{DateTime.Now:yyyyMMddHHmmss}.txt");
                File.Move(logFile, archivePath);
            }
        }

        public static void info(string message) => Log(message, LogLevel.Info);

        public static void warn(string message) => Log(message, LogLevel.Warning);

        public static void error(string message) => Log(message, LogLevel.Error);

        public static Action<string> LogUpdated;

        private static string HidePacFilePath(string output)
        {
            if (string.IsNullOrEmpty(output))
                return output;

            string pattern = @"(\[)?C:\\.*\.pac(\])?";
            string replacement = "[PAC_File]";

            return Regex.Replace(output, pattern, replacement, RegexOptions.IgnoreCase);
        }
    }
}
