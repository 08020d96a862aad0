/*
 * Makes sure a WPF Application object exists in the host process and keeps it alive until an
 * explicit shutdown, so closing plugin windows does not end it.
 */
using System.Windows;

namespace Evleria.Quavolio.SearchPlugin.Services.Threading
{
    // This class acts as a mock up for a Wpf Application.
    public static class PluginApplication
    {
        private static Application application;

        public static void Init()
        {
            if (Application.Current == null)
            {
                if (application == null)
                {
                    application = new Application();
                }
                // Reached only when no Application existed; constructing one sets
                // Application.Current, so the shutdown mode applies to that new instance.
                Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            }
        }
    }
}
