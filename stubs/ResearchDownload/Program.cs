// Stand-in for the phone flashing tool ResearchDownload, which drives a phone over USB: it takes
// the firmware file, reads the erase setting from its ResearchDownload.ini, and prints its
// progress in percent as the real tool does, ending with exit code 0 for a finished burn.
// Start: ResearchDownload "<firmware file>"
string firmware = args.Length > 0 ? args[0] : "";
if (!File.Exists(firmware) || new FileInfo(firmware).Length == 0)
{
    Console.WriteLine($"Firmware file missing or empty: {firmware}");
    return 1;
}

string ini = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ResearchDownload.ini"));
Console.WriteLine(ini.Contains("EraseUserNV=1@") ? "Erasing user data." : "Keeping user data.");
for (int percent = 10; percent <= 100; percent += 10)
{
    Thread.Sleep(300);
    Console.WriteLine($"Downloading firmware... {percent}%");
}
Console.WriteLine("Burn finished.");
return 0;
