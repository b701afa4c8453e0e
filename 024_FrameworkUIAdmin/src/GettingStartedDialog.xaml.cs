/*
 * Shows a start-up window that closes itself after ten seconds with a false dialog result unless
 * OK is pressed first. A checkbox lets the user turn it off through a machine-wide registry value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Framework.UI.Admin;

namespace Framework.UI.Admin
{
    /// <summary>
    /// Interaction logic for GettingStartedDialog
    /// </summary>
    public partial class GettingStartedDialog : Window
    {
        public GettingStartedDialog()
        {
            InitializeComponent();
            System.Windows.Threading.DispatcherTimer closeTimer = new System.Windows.Threading.DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(10)
            };

            // Stops the timer so it fires once; both steps are wrapped because setting
            // DialogResult throws when the window was not shown modally or is already closed.
            closeTimer.Tick += (s, e) =>
            {
                closeTimer.Stop();
                try { this.DialogResult = false; }
                catch { /* ignore */ }
                try { Close(); }
                catch { /* ignore */ }
            };

            closeTimer.Start();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            Close();
        }

        private void Do_Not_Show_Checked(object sender, RoutedEventArgs e)
        {
            RegistryKey reg = Registry.LocalMachine;
            reg = reg.OpenSubKey(@"Software\ZennoNia\Version", true);

            if (reg == null)
            {
                reg = Registry.LocalMachine;
                // Creates the key with read-write access and the security object from the helper,
                // then reopens it for writing because the result of CreateSubKey is not kept.
                reg.CreateSubKey(@"Software\ZennoNia\Version", RegistryKeyPermissionCheck.ReadWriteSubTree, ZennoNiaRegistrySecurity.GetZennoNiaRegistrySecurity());
                reg = reg.OpenSubKey(@"Software\ZennoNia\Version", true);
            }

            // Set value based on whether 'Do Not Show' is checked or not
            reg.SetValue("show_gettingstarted", (((CheckBox)sender).IsChecked == true ? 0 : 1));
        }
    }
}
