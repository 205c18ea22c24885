using KosherPhoneBurner.Services;
using KosherPhoneBurner.Utilities;
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace KosherPhoneBurner.Views
{
    public partial class BurningView : UserControl
    {
        private MainWindow _mainWindow;
        private Process _toolProcess;
        private string _firmwarePath;

        public BurningView(MainWindow mainWindow)
        {
            InitializeComponent();
            _mainWindow = mainWindow;
        }

        /// <summary>
        /// Fetches the newest firmware, runs the flashing tool on it from a copy of its folder in a
        /// hidden work folder, and counts the burn on the site once the tool exits with 0.
        /// </summary>
        private async void BtnStart_Click(object sender, RoutedEventArgs e)
        {
            // Stays off for the whole run, so a second click cannot start another burn.
            BtnStart.IsEnabled = false;
            try
            {
                TxtStatus.Text = "Looking for the newest firmware...";
                string firmwareUrl = await FileFetchService.FetchFileFromWordPressSite(".rar");
                if (firmwareUrl == null)
                {
                    Fail("No firmware was found on the site.");
                    return;
                }

                string workDir = FileHelper.getHiddenTempPath();
                string toolDir = Path.Combine(workDir, "ResearchDownload");
                // The tool runs from a copy, so the ini edited below is never the installed one.
                FileHelper.CopyDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ResearchDownload"), toolDir);
                // An unticked or undetermined box means no reset.
                IniModifier.UpdateEraseConfig(Path.Combine(toolDir, "ResearchDownload.ini"), ChkResetPhone.IsChecked == true);

                TxtStatus.Text = "Downloading the firmware...";
                using (var download = await SiteSettings.Client.GetStreamAsync(firmwareUrl))
                using (var file = File.Create(Path.Combine(workDir, Path.GetFileName(new Uri(firmwareUrl).LocalPath))))
                {
                    await download.CopyToAsync(file);
                }
                // Null when the work folder holds no .rar file.
                _firmwarePath = FileHelper.GetLatestPacFile(workDir);

                TxtStatus.Text = "Burning...";
                int exitCode = await RunToolAsync(toolDir);
                // Only exit code 0 counts; only then is the site told.
                if (exitCode != 0)
                {
                    Fail($"The flashing tool stopped with exit code {exitCode}.");
                    return;
                }

                FileHelper.DeleteFile(_firmwarePath);
                Logger.info("Burn finished.");
                _mainWindow.ViewModel.BurningSuccessful = true;
                // Counted only after the local success flag is set; if counting fails, the success
                // view still shows with the old total.
                var result = await BurnService.AddBurnAsync();
                if (result.Success)
                {
                    // Load can give null; fresh settings then keep only the new total.
                    var settings = UserSettings.Load() ?? new UserSettings();
                    settings.TotalBurns = result.NewTotal;
                    settings.Save();
                    _mainWindow.UpdateUserInfo(settings.Username, settings.TotalBurns);
                }
                _mainWindow.ShowSuccessView();
            }
            catch (Exception ex)
            {
                Fail("Burning failed: " + ex.Message);
            }
            finally
            {
                BtnStart.IsEnabled = true;
            }
        }

        /// <summary>
        /// Runs the tool on the firmware; each line it prints is logged, and a percentage in it
        /// moves the progress bar.
        /// </summary>
        private async Task<int> RunToolAsync(string toolDir)
        {
            var startInfo = new ProcessStartInfo(Path.Combine(toolDir, "ResearchDownload.exe"), $"\"{_firmwarePath}\"")
            {
                WorkingDirectory = toolDir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };
            _toolProcess = Process.Start(startInfo);
            _toolProcess.OutputDataReceived += (s, args) =>
            {
                // Null marks the end of the stream.
                if (args.Data == null) return;
                Logger.info(args.Data);
                Match match = Regex.Match(args.Data, @"(\d+)%");
                // Output events come off the UI thread, hence the Dispatcher; "40%" in a line sets
                // the bar to 40.
                if (match.Success)
                    Dispatcher.InvokeAsync(() => ProgressBarStatus.Value = int.Parse(match.Groups[1].Value));
            };
            // Reading starts after the handler is attached, so no line is missed.
            _toolProcess.BeginOutputReadLine();
            await _toolProcess.WaitForExitAsync();
            return _toolProcess.ExitCode;
        }

        private void Fail(string message)
        {
            TxtStatus.Text = message;
            Logger.error(message);
            ProgressBarStatus.Value = 0;
        }

        /// <summary>
        /// Ends the running tool, deletes the firmware and sets the progress back to 0, so that the
        /// navigation or close that asked for it can go on.
        /// </summary>
        public void CancelBurningProcess()
        {
            try
            {
                if (_toolProcess != null && !_toolProcess.HasExited)
                {
                    _toolProcess.Kill(true);
                    // Kill(true) ends the whole process tree; the wait is capped at 5 seconds.
                    _toolProcess.WaitForExit(5000);
                }
                FileHelper.DeleteFile(_firmwarePath);
            }
            catch (Exception ex)
            {
                Logger.error("Cancelling the burn failed: " + ex.Message);
            }
            // Runs even when the kill or delete threw.
            ProgressBarStatus.Value = 0;
            TxtStatus.Text = "Burning cancelled.";
        }
    }
}
