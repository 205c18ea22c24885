using System;
using System.Diagnostics;
using System.Windows;

namespace KosherPhoneBurner.Utilities
{
    class AppHelper
    {
        public static void LogoClick()
        {
            try
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = "https://www.vendor-site.example",
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to open website: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
