using System;
using System.IO;
using System.Linq;
using KosherPhoneBurner.Utilities;
using Xunit;

namespace KosherPhoneBurner.Tests
{
    public class UtilitiesTests
    {
        /// <summary>
        /// The tests rely on each call giving a new, empty folder.
        /// </summary>
        private static string NewFolder() => FileHelper.getHiddenTempPath();

        [Theory]
        [InlineData(true, "1@")]
        [InlineData(false, "0@")]
        public void IniModifierSetsBothEraseKeys(bool resetPhone, string expected)
        {
            string ini = Path.Combine(NewFolder(), "ResearchDownload.ini");
            // EraseUserNV starts at 1@ and EraseRunNV at 0@, so each case changes one of them;
            // Other must stay as it is.
            File.WriteAllText(ini, "[Options]\nEraseUserNV=1@\nEraseRunNV=0@\nOther=5@\n");

            IniModifier.UpdateEraseConfig(ini, resetPhone);

            Assert.Equal($"[Options]\nEraseUserNV={expected}\nEraseRunNV={expected}\nOther=5@\n", File.ReadAllText(ini));
        }

        [Fact]
        public void IniModifierThrowsForMissingIni()
        {
            Assert.Throws<FileNotFoundException>(() => IniModifier.UpdateEraseConfig(Path.Combine(NewFolder(), "missing.ini"), true));
        }

        [Fact]
        public void GetLatestPacFilePicksNewestRarByWriteTime()
        {
            string folder = NewFolder();
            string older = Path.Combine(folder, "b.rar"), newer = Path.Combine(folder, "a.rar"), other = Path.Combine(folder, "c.exe");
            foreach (string file in new[] { older, newer, other })
                File.WriteAllText(file, "x");
            // b.rar is made older so that picking by name would fail; c.exe checks that only .rar
            // counts.
            File.SetLastWriteTime(older, DateTime.Now.AddHours(-2));
            File.SetLastWriteTime(newer, DateTime.Now.AddHours(-1));

            Assert.Equal(newer, FileHelper.GetLatestPacFile(folder));
            Assert.Null(FileHelper.GetLatestPacFile(NewFolder()));
        }

        [Fact]
        public void CopyDirectoryCopiesNestedFolders()
        {
            string source = NewFolder(), dest = Path.Combine(NewFolder(), "copy");
            Directory.CreateDirectory(Path.Combine(source, "sub", "deeper"));
            File.WriteAllText(Path.Combine(source, "top.ini"), "top");
            File.WriteAllText(Path.Combine(source, "sub", "deeper", "inner.dll"), "inner");

            FileHelper.CopyDirectory(source, dest);

            Assert.Equal("top", File.ReadAllText(Path.Combine(dest, "top.ini")));
            Assert.Equal("inner", File.ReadAllText(Path.Combine(dest, "sub", "deeper", "inner.dll")));
        }

        [Fact]
        public void LoggerWritesLevelAndHidesPacPath()
        {
            // The bracketed .pac path is replaced by [PAC_File] in the written line.
            Logger.warn(@"Loading [C:\Users\me\fw\phone.pac] now");

            string last = File.ReadAllLines(Logger.logFile).Last();
            Assert.EndsWith("[Warning] Loading [PAC_File] now", last);
            Assert.DoesNotContain("phone.pac", last);
        }

        [Fact]
        public void LoggerRotatesAFileOverFiveMegabytes()
        {
            Logger.info("before");
            // Pushes the file over 5 MB, so the next write starts a new file.
            File.AppendAllText(Logger.logFile, new string('x', 5 * 1024 * 1024));

            Logger.error("after rotation");

            Assert.EndsWith("[Error] after rotation", Assert.Single(File.ReadAllLines(Logger.logFile)));
            // The old file is kept as a log_*.txt file with its full size.
            Assert.Contains(Directory.GetFiles(Logger.logDir, "log_*.txt"), file => new FileInfo(file).Length > 5 * 1024 * 1024);
        }

        [Fact]
        public void UserSettingsSaveAndLoad()
        {
            new UserSettings { RememberMe = true, Username = "demo", Token = "secret", TotalBurns = 7 }.Save();

            UserSettings loaded = UserSettings.Load();

            Assert.True(loaded.RememberMe);
            Assert.Equal("demo", loaded.Username);
            Assert.Equal(7, loaded.TotalBurns);
            // The token is protected with the Windows data protection API; elsewhere it reads back empty.
            Assert.Equal(OperatingSystem.IsWindows() ? "secret" : null, loaded.Token);
        }
    }
}
