using KosherPhoneBurner.Services;
using KosherPhoneBurner.Utilities;
using System.Windows;

namespace KosherPhoneBurner.Views
{
    public partial class LoginWindow : Window
    {
        public LoginWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A successful sign-in is saved with the remember-me choice, so that a restart skips this
        /// window only when it was ticked.
        /// </summary>
        private async void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            // The username is trimmed but the password is used exactly as typed.
            string username = TxtUsername.Text.Trim();
            string password = TxtPassword.Password;
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                TxtMessage.Text = "Enter a username and a password.";
                return;
            }

            BtnLogin.IsEnabled = false;
            AuthResult result = await AuthService.LoginAsync(username, password);
            // Re-enabled before the result is checked, so a failed sign-in can be retried.
            BtnLogin.IsEnabled = true;
            if (!result.Success)
            {
                TxtMessage.Text = result.Message;
                return;
            }

            // Existing settings such as the burn total are kept; only the sign-in fields change.
            var settings = UserSettings.Load() ?? new UserSettings();
            settings.Username = username;
            settings.Token = result.Token;
            settings.RememberMe = ChkRememberMe.IsChecked == true;
            settings.Save();

            new MainWindow().Show();
            Close();
        }
    }
}
