/*
 * Code-behind of the main window; its constructor only loads the XAML-defined content.
 */
using System.Windows;

namespace EFI_PRO
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
