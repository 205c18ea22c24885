using KosherPhoneBurner.Utilities;
using KosherPhoneBurner.ViewModels;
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

        private async void LoadPaymentPage()
        {
        }

        private void PaymentWebView_NavigationCompleted(object sender)
        {
            KosherPhoneBurner.ViewModels.MainViewModel vm = this.DataContext as KosherPhoneBurner.ViewModels.MainViewModel;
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
