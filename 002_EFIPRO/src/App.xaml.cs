using System.Windows;

namespace EFI_PRO
{
    public partial class App : Application
    {
    }
}
