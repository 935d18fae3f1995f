/*
 * Allows one running instance: startup creates a named system-wide mutex and asks the application
 * to shut down when another process already owns that name.
 */
using System.Threading;
using System.Windows;

namespace GarmeRo
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        static Mutex _mutex = null;
        protected override void OnStartup(StartupEventArgs e)
        {
            bool createdNew;
            // Passing true requests initial ownership; createdNew comes back false when the name
            // already exists.
            _mutex = new Mutex(true, "ApplicationsManagerBulkInstallForm", out createdNew);
            if (!createdNew)
            {
                Application.Current.Shutdown();
            }
            base.OnStartup(e);
        }
    }
}
