/*
 * Shown after a burn, it lets the user return to a fresh burning view or close the whole program,
 * both through the MainWindow its creator passes in.
 */
using System.Windows;
using System.Windows.Controls;

namespace KosherPhoneBurner.Views
{
    public partial class BurningSuccessView : UserControl
    {
        private MainWindow _mainWindow;

        public BurningSuccessView(MainWindow mainWindow)
        {
            InitializeComponent();
            _mainWindow = mainWindow;
        }

        private void BtnBackToBurning_Click(object sender, RoutedEventArgs e)
        {
            _mainWindow.ShowBurningView();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            _mainWindow.Close(); // סגירת התוכנה
        }
    }
}
