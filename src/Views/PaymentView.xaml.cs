using KosherPhoneBurner.Services;
using KosherPhoneBurner.Utilities;
using KosherPhoneBurner.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace KosherPhoneBurner.Views
{
    public partial class PaymentView : UserControl
    {
        private MainWindow _mainWindow;

        public PaymentView(MainWindow mainWindow)
        {
            InitializeComponent();
            LoadPaymentPage();
            _mainWindow = mainWindow;
        }

        /// <summary>
        /// Only a payment page that loads successfully enables the way on to burning; an unpaid
        /// answer (402) leaves it disabled.
        /// </summary>
        private async void LoadPaymentPage()
        {
            try
            {
                await PaymentWebView.EnsureCoreWebView2Async();
                PaymentWebView.NavigationCompleted += (sender, e) =>
                {
                    if (e.IsSuccess) PaymentWebView_NavigationCompleted(sender);
                };
                PaymentWebView.Source = new Uri(SiteSettings.BaseUrl + "/payment");
            }
            catch (Exception ex)
            {
                Logger.error("Loading the payment page failed: " + ex.Message);
            }
        }

        private void PaymentWebView_NavigationCompleted(object sender)
        {
            MainViewModel vm = DataContext as MainViewModel;
            if (vm != null)
            {
                vm.PaymentSuccessful = true;
            }
            BtnContinueToBurning.IsEnabled = true;
        }

        private void BtnContinueToBurning_Click(object sender, RoutedEventArgs e)
        {
            _mainWindow.PaymentCompleted();
        }
    }
}
