using System.Windows.Controls;

namespace KosherPhoneBurner.Views
{
    public partial class HomeView : UserControl
    {
        public HomeView(MainWindow mainWindow)
        {
            InitializeComponent();
        }
    }
}
