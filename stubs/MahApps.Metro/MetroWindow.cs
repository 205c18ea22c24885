// Stand-in for the MahApps.Metro package, which the package registry here does not serve:
// MetroWindow, the base of MainWindow, as a plain Window, and the XAML namespace that maps to it.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }
}
