using System.IO;
using System.Text.RegularExpressions;

namespace KosherPhoneBurner.Utilities
{
    public class IniModifier
    {
        public static void UpdateEraseConfig(string iniPath, bool resetPhone)
        {
            if (!File.Exists(iniPath))
                throw new FileNotFoundException("ResearchDownload.ini not found.", iniPath);

            string content = File.ReadAllText(iniPath);

            string eraseValue = resetPhone ? "1@" : "0@";

            content = Regex.Replace(content, @"EraseUserNV=\d@", $"EraseUserNV={eraseValue}");
            content = Regex.Replace(content, @"EraseRunNV=\d@", $"EraseRunNV={eraseValue}");

            File.WriteAllText(iniPath, content);
        }
    }
}
