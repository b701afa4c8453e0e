/*
 * Hosts the WPF application on its own STA thread and keeps the launching thread blocked until
 * that thread ends. zennonia_launch sizes the display manager from a setting, starts
 * StartNewStaThread on a thread named UI.MainThread, then polls it every half second.
 * StartNewStaThread builds the application, applies locale and branding resources and runs the
 * message loop; once Run returns it disposes the session and user handlers. OnStartup and OnExit
 * switch the Escape-key lockout on and off under one setting, and a dispatcher handler logs
 * unhandled UI exceptions rather than letting them end the process.
 */
using System;
using System.Linq;
using System.Security.Principal;
using System.Windows;
using Components.UI.Config;
using Components.UI.Switcher;
using System.Threading;
using System.Runtime;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using Components.UI.Services;
using Components.UI.Services.Interfaces.Services;
using Framework.UI;
using Framework.UI.Localization;
using Framework.UI.Admin;
using Framework.UI.Graphics;
using Components.UI.Styles;

namespace Modules.UI
{
    public partial class TApp : Application
    {
        /// <summary>
        /// Written by zennonia_launch only after the UI thread has been started, so
        /// StartNewStaThread and the startup code may run before it holds the launch parameter.
        /// </summary>
        public static string m_param = null;

        static void StartNewStaThread()
        {
            // Constructing the Application sets Application.Current, which every later step here
            // relies on; WPF allows only one per AppDomain.
            TApp e = new TApp();

            // setup profile optimization

            ProfileOptimization.SetProfileRoot(System.IO.Path.GetTempPath());
            // Multicore JIT profile kept in the temp folder; this run records JIT work that later
            // starts replay.
            ProfileOptimization.StartProfile("Startup.Profile");

            // With explicit shutdown, closing every window does not end Run; Shutdown must be
            // called, as the exit message handler does.
            Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            string reg_text = @"Software\ZennoNia\Version\";
            // If the key is absent no locale is applied at all; only an empty or missing value
            // under a present key falls back to en-US.
            Microsoft.Win32.RegistryKey reg_key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(reg_text);
            if (reg_key != null)
            {
                string setting = reg_key.GetValue("locale") as string;
                if (String.IsNullOrEmpty(setting)) setting = "en-US";
                NetUtilities.SetApplicationLocale(setting);
            }

            FrameWork.Versions.Base.CLR.Registration.InitRegistrationObject(FrameWork.Versions.Base.CLR.ProductCategory.Switcher);

            // The branding swap below must follow this call because it edits the resources
            // InitializeComponent loads.
            e.InitializeComponent();

            if (String.Equals(FrameWork.Versions.CLR.Access.Setting("/product/branding"), "Lorvolin",
                                     StringComparison.OrdinalIgnoreCase))
            {
                // Assumes at least one merged dictionary; on a case-insensitive branding match all
                // of its nested dictionaries are replaced by the single alternate brushes file.
                ResourceDictionary dictionary = e.Resources.MergedDictionaries[0];
                dictionary.MergedDictionaries.Clear();
                dictionary.MergedDictionaries.Add(new ResourceDictionary
                                                      {Source =
                                                           new Uri(
                                                           "/Components.UI.Styles;Component/Onyx/Brushes-Shared_Lorvolin.xaml",
                                                           UriKind.Relative)});
            }
            // Blocks until the dispatcher shuts down, so the disposals below run only after the UI
            // has ended.
            e.Run();

            if (SessionHandler.GetSessionHandler() != null) SessionHandler.GetSessionHandler().Dispose();
            if (UserHandler.GetUserHandler() != null) UserHandler.GetUserHandler().Dispose();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Same case-insensitive check as in OnStartup, so the lockout enabled there is
            // released here.
            if ("true".Equals(FrameWork.Versions.CLR.Access.Setting("/keyboard/lock_out_esc_with_keyboard_hook"),System.StringComparison.OrdinalIgnoreCase))
            {
                WindowsLock.LockOutEscOnly(false);
            }
            base.OnExit(e);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Registered before base.OnStartup so exceptions from Startup handlers are caught as
            // well.
            Application.Current.DispatcherUnhandledException += AppDispatcherUnhandledException;

            if ("true".Equals(FrameWork.Versions.CLR.Access.Setting("/keyboard/lock_out_esc_with_keyboard_hook"),System.StringComparison.OrdinalIgnoreCase))
            {
                WindowsLock.LockOutEscOnly(true);
            }
            base.OnStartup(e);
        }

        private void AppDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true; // Stop WPF from trying to handle this exception.
            if (e.Exception.GetType() == typeof(System.Runtime.InteropServices.COMException))
            {
                // A COMException with this one HResult is dropped without logging; any other type
                // or code falls through to the log.
                if (e.Exception.HResult == -2147221040) return;
            }
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(e.Exception, true);
            int lineNumber = 0;
            int frame = 0;
            while (lineNumber < 1 && frame < st.FrameCount)
            {
                lineNumber = st.GetFrame(frame).GetFileLineNumber();
                frame++;
            }
            FrameWork.Debug.CLR.DebugOut.FrameworkDebugOutput("Exception on Line Number: " + lineNumber, "WPF");
            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(e.Exception.ToString(), "WPF");
            NotificationSystem.Instance.AddMessage("Exception Logged.", PriorityLevel.Information);
        }

        [STAThread]
        public static void zennonia_launch(string param)
        {
            int numDisplays = 0;
            // A missing setting or one that is not an integer leaves numDisplays at 0, since
            // TryParse writes 0 on failure.
            if (!string.IsNullOrEmpty(FrameWork.Versions.CLR.Access.Setting("/output_panel/connections/num_case_displays"))) int.TryParse(FrameWork.Versions.CLR.Access.Setting("/output_panel/connections/num_case_displays"), out numDisplays);
            DisplayManager.Initialize(numDisplays);

            Thread thread = null;

            try
            {
                thread = new Thread(StartNewStaThread);

                thread.SetApartmentState(ApartmentState.STA);
                thread.Name = "UI.MainThread";
                // The catch covers creating and starting the thread; failures are logged the same
                // way as dispatcher exceptions.
                thread.Start();
            }
            catch (Exception exception)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(exception, true);
                int lineNumber = 0;
                int frame = 0;
                while (lineNumber < 1 && frame < st.FrameCount)
                {
                    lineNumber = st.GetFrame(frame).GetFileLineNumber();
                    frame++;
                }
                FrameWork.Debug.CLR.DebugOut.FrameworkDebugOutput("Exception on Line Number: " + lineNumber, "WPF");
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(exception.ToString(), "WPF");
                NotificationSystem.Instance.AddMessage("Exception Logged.", PriorityLevel.Information);
            }
            // thread is still null only if the Thread constructor threw.
            if (thread == null) return;
            m_param = param;

            // Holds the caller for the life of the UI thread and returns within about 500 ms after
            // it ends.
            while (thread.IsAlive)
            {
                Thread.Sleep(500);
            }
        }
    }
}
