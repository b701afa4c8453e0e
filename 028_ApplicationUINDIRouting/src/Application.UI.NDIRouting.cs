using System;
using System.Windows;
using Microsoft.Win32;
using System.Threading;
using Framework.UI;

namespace Application.UI.NDIRouting
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Runs WPF on its own STA thread and blocks the caller until that thread ends. The UI
        /// thread is polled every 500 ms rather than joined.
        /// </summary>
        [STAThread]
        static public void zennonia_launch(string param)
        {
            _StartupParams = param;

            // start the app thread
            Thread app_thread = null;

            // If the thread cannot be started, the error is swallowed and the method returns at
            // once.
            try
            {
                // start up the desktop ui application
                app_thread = new Thread(new ThreadStart(AppLaunch));
                app_thread.SetApartmentState(ApartmentState.STA);
                app_thread.Name = "UI.MainThread";
                app_thread.Start();
            }
            catch
            {
            }

            // wait until the app exits and the dispatcher ends
            if ((app_thread != null))
            {
                while (app_thread.IsAlive)
                {
                    System.Threading.Thread.Sleep(500);
                }
            }
        }

        static string _StartupParams = "";

        public static void AppLaunch()
        {
            // create the app object
            var app = new App();
            // Explicit shutdown covers the time before the main window exists. OnStartup then
            // switches to OnMainWindowClose.
            app.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            // Runs before InitializeComponent, so XAML loading already sees the locale.
            SetLocale();

            app.InitializeComponent();

            // start the message pump and block until its dead
            app.Run();
        }

        private App()
        {
        }

        void OnStartup(object sender, StartupEventArgs e)
        {
            this.ShutdownMode = ShutdownMode.OnMainWindowClose;
        }

        /// <summary>
        /// If the key or the value is missing, the default locale is left in place.
        /// </summary>
        static void SetLocale()
        {
            // set UI language to what is specified in the registry
            string install_root = "Software\\ZennoNia\\Version\\";
            RegistryKey nt_version = Registry.LocalMachine.OpenSubKey(install_root);
            if (nt_version != null)
            {
                string locale = nt_version.GetValue("locale") as string;
                if (locale != null)
                    NetUtilities.SetApplicationLocale(locale);
            }
        }
    }
}
