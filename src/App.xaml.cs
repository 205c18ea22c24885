/*
 * Chooses the first window at startup: after forcing Hebrew culture, it opens the main window only
 * when saved settings exist with RememberMe set and a non-empty token. Otherwise, or if loading
 * settings or building a window throws, it opens the login window.
 */
using System.Net.Http;
using System.Threading;
using System.Windows;
using System.Globalization;
using KosherPhoneBurner.Utilities;
using KosherPhoneBurner.Views;

namespace KosherPhoneBurner;

public partial class App : Application
{
    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        // Force Hebrew culture throughout app lifetime
        Thread.CurrentThread.CurrentUICulture = new CultureInfo("he-IL");
        Thread.CurrentThread.CurrentCulture = new CultureInfo("he-IL");

        try
        {
            var settings = UserSettings.Load();
            if (settings != null && settings.RememberMe && !string.IsNullOrEmpty(settings.Token))
            {
                var mainWindow = new MainWindow();
                mainWindow.Show();
            }
            else
            {
                var loginWindow = new LoginWindow();
                loginWindow.Show();
            }
        }
        catch
        {
            // Prevent splash/silent death and ensure login flow
            var loginWindow = new LoginWindow();
            loginWindow.Show();
        }
    }
}
