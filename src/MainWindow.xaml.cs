/*
 * Hosts the app's shell window. It binds a MainViewModel, shows the version, logo and stored user
 * info, and swaps the central content through ShowView, where each Show method builds a fresh view
 * holding a reference back to this window. Those views call the public Show methods and
 * PaymentCompleted to move the flow along. While the burning view reports progress above zero,
 * navigating and closing first ask it to cancel. Once loaded, it reads a remote file name to
 * decide whether to reveal an update notice.
 */
using KosherPhoneBurner.Services;
using KosherPhoneBurner.Utilities;
using KosherPhoneBurner.Views;
using KosherPhoneBurner.ViewModels;
using MahApps.Metro.Controls;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Text.RegularExpressions;

namespace KosherPhoneBurner
{
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// Serves as the window's DataContext, which is set once in the constructor, so replacing
        /// this property later does not rebind it.
        /// </summary>
        public MainViewModel ViewModel { get; set; } = new MainViewModel();

        /// <summary>
        /// Stays empty when the AppVersion resource is missing or its lookup throws; the version
        /// check then cannot parse it and reports no update.
        /// </summary>
        private string currentVersion = "";

        public MainWindow()
        {
            InitializeComponent();
            DataContext = ViewModel;
            // Version display - Safe resource lookup
            try
            {
                currentVersion = Application.Current.Resources["AppVersion"]?.ToString() ?? "";
            }
            catch
            {
                currentVersion = "";
            }

            // Both images load from the Resources folder beside the executable, so those files
            // must ship alongside it.
            Icon = new BitmapImage(new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources/kpburner.ico")));
            logo.Source = new BitmapImage(new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources/logo.png")));
            version.Text = currentVersion;
            Closing += MainWindow_Closing;
            Loaded += Window_Loaded;
            // The window opens on the burning view rather than the home view.
            ShowBurningView();
            try
            {
                // Show logged-in user info
                var settings = UserSettings.Load();
                if (settings != null)
                {
                    // Shows the stored name and count right away, while the milestone check asks
                    // the burn service separately for the current total.
                    UpdateUserInfo(settings.Username, settings.TotalBurns);
                    CheckShowMilestone();
                }
            }
            catch
            {
                // Ignore load errors
            }
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Deferred to Loaded so the remote lookup runs after the window is up; a false result
            // leaves the notice hidden.
            if (await IsNewVersionAvailableAsync())
            {
                Logger.info("New application version found.");
                UpdateNotification.Visibility = Visibility.Visible;
            }
        }

        private void TopBanner_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double click toggles maximize just as the button does, and marking it handled
            // stops further routing of this press.
            if (e.ClickCount == 2)
            {
                MaximizeRestore_Click(sender, e);
                e.Handled = true;
            }
            else if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Presses that begin on a banner button are left to the button so its click still
                // fires.
                if (e.OriginalSource is Button)
                    return;

                try
                {
                    // DragMove throws if the left button is already released when it runs, so that
                    // failure is ignored.
                    DragMove();
                }
                catch
                {
                }
            }
        }

        private void Minimize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void MaximizeRestore_Click(object sender, RoutedEventArgs e)
        {
            // Any state other than Normal, such as Minimized, takes the restore branch. Maximized
            // drops the rounded corners and uses the dark border; restoring brings back the
            // 10-unit radius and the blue border.
            if (WindowState == WindowState.Normal)
            {
                WindowState = WindowState.Maximized;
                BtnMaxRestore.Content = "❐";
                MainBorder.CornerRadius = new CornerRadius(0);
                MainBorder.BorderBrush = (Brush)new BrushConverter().ConvertFrom("#07203A")!;
            }
            else
            {
                WindowState = WindowState.Normal;
                BtnMaxRestore.Content = "☐";
                MainBorder.CornerRadius = new CornerRadius(10);
                MainBorder.BorderBrush = (Brush)new BrushConverter().ConvertFrom("#1E90FF")!;
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ShowHomeView()
        {
            ShowView(new HomeView(this));
        }

        public void ShowPaymentView()
        {
            ShowView(new PaymentView(this));
        }

        public void ShowBurningView()
        {
            ShowView(new BurningView(this));
        }
        public void BtnHome_Click(object sender, RoutedEventArgs e)
        {
            ShowHomeView();
        }

        public void PaymentCompleted()
        {
            ShowBurningView();
        }

        public void ShowSuccessView()
        {
            ShowView(new BurningSuccessView(this));
        }

        private void SetActiveButton(Button activeButton)
        {
            activeButton.Background = Brushes.LightGray;
            activeButton.BorderBrush = Brushes.White;
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // UseShellExecute lets the operating system open the link in the default browser,
            // since a URL is not an executable.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri)
            {
                UseShellExecute = true
            });
            e.Handled = true;
        }

        public void UpdateUserInfo(string username, int totalBurns)
        {
            UpdateGreeting(username);
            try
            {
                // A null or empty name shows a placeholder instead of the name and burn count;
                // failures writing the text are swallowed.
                if (string.IsNullOrEmpty(username))
                {
                    TxtUserInfo.Text = "Not logged in";
                }
                else
                {
                    TxtUserInfo.Text = $"{username} | סך צריבות: {totalBurns}"; //static text
                }
            }
            catch
            {
                // Ignore
            }
        }

        public async void CheckShowMilestone()
        {
            try
            {
                var res = await BurnService.GetTotalBurnsAsync();
                if (res.Success)
                {
                    int totalBurns = res.NewTotal;
                    // The banner appears only for a successful reply whose total is at least 300:
                    // 299 shows nothing, while 300 shows the message containing 300. Any exception
                    // leaves it hidden.
                    if (totalBurns >= 300) ShowMilestone($"🔥 עד כה בוצעו מעל {totalBurns} צריבות! 🔥"); //static text
                }
            }
            catch
            {
                // Ignore errors
            }
        }

        public void ShowMilestone(string message)
        {
            try
            {
                MilestoneText.Text = message;
                MilestoneNotification.Visibility = Visibility.Visible;
            }
            catch
            {
                // Ignore UI errors
            }
        }

        private void BtnLogout_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clear saved user
                var userSettings = new UserSettings();
                userSettings.Username = null;
                userSettings.Token = null;
                userSettings.RememberMe = false;
                userSettings.TotalBurns = 0;
                userSettings.Save();

                // Open the LoginWindow
                var loginWindow = new LoginWindow();
                loginWindow.Show();
                // The login window is shown first; this Close then goes through
                // MainWindow_Closing, which refuses to close while a burn is in progress.
                this.Close();
            }
            catch
            {
                // Ignore failures to avoid crash
            }
        }

        public void ShowView(UserControl newView)
        {
            // Slides each new view in from 300 units right to its resting place over 300 ms.
            // Starting the animation on the shared ContentTransition replaces one that is still
            // running.
            var slideIn = new DoubleAnimation
            {
                From = 300,
                To = 0,
                Duration = TimeSpan.FromMilliseconds(300),
                EasingFunction = new QuadraticEase()
            };

            ContentTransition.BeginAnimation(TranslateTransform.XProperty, slideIn);
            MainContent.Content = newView;
        }

        private void OnNavigationAttempt(object sender, RoutedEventArgs e)
        {
            // Guard: Prevent navigation if BurningView is actively burning
            if (MainContent.Content is BurningView burningView && burningView.ProgressBarStatus.Value > 0)
            {
                burningView.CancelBurningProcess(); // Cancel process
                // Progress is read again after the cancel request, so navigation goes ahead if the
                // bar now reads zero.
                if (burningView.ProgressBarStatus.Value > 0)
                {
                    e.Handled = true; // Prevent action only if started
                    return;
                }
            }
            // Only buttons named BtnHome, BtnPayment or BtnStartBurning navigate; any other sender
            // does nothing past the guard.
            if (sender is Button button)
            {
                if (button.Name == "BtnHome") ShowHomeView();
                else if (button.Name == "BtnPayment") ShowPaymentView();
                else if (button.Name == "BtnStartBurning") ShowBurningView();
            }
        }

        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            if (MainContent.Content is BurningView burningView && burningView.ProgressBarStatus.Value > 0)
            {
                // The close is refused and cancellation requested, so the user must close again
                // once the bar reads zero.
                e.Cancel = true;
                burningView.CancelBurningProcess(); // Cancel process
            }
        }

        private async Task<bool> IsNewVersionAvailableAsync()
        {
            // Stays false on every path that cannot show a newer version.
            bool res = false;
            string fileSuffix = ".exe";
            string fileUrl = await FileFetchService.FetchFileFromWordPressSite(fileSuffix);
            string fileName = Path.GetFileName(fileUrl);
            if (fileName != null)
            {
                // Takes the first number-dot-number run in the name: a name containing 2.5 yields
                // 2.5, newer than a current 2.4. Only two parts are captured, so 2.5.1 also yields
                // 2.5.
                Match match = Regex.Match(fileName, @"(\d+\.\d+)");
                if (match.Success)
                {
                    string latestVersion = match.Value;
                    try
                    {
                        // Version throws on an empty or malformed string, such as an empty
                        // currentVersion, and res then stays false.
                        res = new Version(latestVersion).CompareTo(new Version(currentVersion)) > 0;
                    }
                    catch
                    {
                        Logger.warn("Network error while comparing versions.");
                    }
                }
                else
                {
                    Logger.warn("No version found in the filename.");
                }
            }
            return res;
        }

        private void Logo_Click(object sender, RoutedEventArgs e)
        {
            AppHelper.LogoClick();
        }

        private void UpdateGreeting(string username)
        {
            string greeting;
            int hour = DateTime.Now.Hour;

            // Hours 0–10 give the morning text, 11–15 midday, 16–19 evening and 20–23 night; 15:59
            // has hour 15, so it falls in the midday band.
            if (hour < 11) greeting = "בוקר טוב!"; // Good Morning in Hebrew
            else if (hour < 16) greeting = "צהריים טובים!";
            else if (hour < 20) greeting = "ערב טוב!";
            else greeting = "לילה טוב!";

            TxtGreeting.Text = greeting;
        }
    }
}
