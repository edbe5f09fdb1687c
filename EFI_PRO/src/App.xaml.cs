/*
 * Saves the application settings on exit, before the base class's exit handling runs.
 */
using System.Windows;
using EFI_PRO.Settings;

namespace EFI_PRO
{
    public partial class App : Application
    {
        protected override void OnExit(ExitEventArgs e)
        {
            EFISettings.Default.Save();
            base.OnExit(e);
        }
    }
}
