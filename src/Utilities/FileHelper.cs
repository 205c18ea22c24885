using System;
using System.IO;
using System.Linq;

namespace KosherPhoneBurner.Utilities
{
    class FileHelper
    {
        public static string GetLatestPacFile(string directoryPath)
        {
            var latestFile = new DirectoryInfo(directoryPath)
                .GetFiles("*.rar")
                .OrderByDescending(f => f.LastWriteTime)
                .FirstOrDefault();

            return latestFile?.FullName;
        }

        public static void DeleteFile(string filePath)
        {
            if (File.Exists(filePath))
                File.Delete(filePath);
        }

        public static string getHiddenTempPath()
        {
            string workDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(workDir);

            return workDir;
        }

        public static void CopyDirectory(string sourceDir, string destDir)
        {
            Directory.CreateDirectory(destDir);

            foreach (var file in Directory.GetFiles(sourceDir))
            {
                string destFile = Path.Combine(destDir, Path.GetFileName(file));
                File.Copy(file, destFile, true);
            }

            foreach (var subDir in Directory.GetDirectories(sourceDir))
            {
                string destSubDir = Path.Combine(destDir, Path.GetFileName(subDir));
                CopyDirectory(subDir, destSubDir);
            }
        }
    }
}
