/*
 * Edits SMTP publishing settings for the Account in the DataContext and tests them against a
 * server. The controls are filled from the account's RemoteMediaLocation through
 * SMTPData.FromExportLocation. They are written back with GetExportLocation after a test, or when
 * a checkbox changes on an authenticated account. The panel's own writes to the account are
 * wrapped in SetIgnoreNotifications(true) and SetIgnoreNotifications(false), so
 * OnAccountPropertyChanged skips them, while other changes to the user name, Auth or
 * RemoteMediaLocation clear the authenticated state. Handlers are attached once in OnLoaded, and
 * OnDataContextChanged moves the account subscription.
 */
using Components.UI.FileBrowsers;
using Components.UI.Publishing.Data;
using Framework.Publishing.Descriptors;
using Framework.UI.Localization;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Framework.UI.Input;
using Components.UI.Shortcuts;
using Components.UI.Model;
using Framework.Publishing.Model;
using System.ComponentModel;
using Components.UI.Controls;
using Forms = System.Windows.Forms;

namespace Components.UI.Publishing.Controls
{
    /// <summary>
    /// Interaction logic for SMTPPanel.xaml
    /// </summary>
    public partial class SMTPPanel : UserControl
    {
        #region Members

        /// <summary>
        /// When true, OnAccountPropertyChanged returns at once; it is set only around the panel's
        /// own writes to Account, so those writes don't reset authentication.
        /// </summary>
        private bool _IgnoreNotifications = false;
        /// <summary>
        /// Lock object that guards every read and write of _IgnoreNotifications.
        /// </summary>
        private object SyncContext = new object();

        #endregion //Members

        /// <summary>
        /// Gets or sets the <see cref="Account"/>
        /// </summary>
        public Account Account { get; set; }      
                
        public SMTPPanel()
        {
            this.InitializeComponent();
        }

        protected override void OnInitialized(EventArgs e)
        {
            // In the designer no defaults are set and OnLoaded is never hooked, so none of the
            // handler wiring runs there.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this.Host_tb.Text = LocalizedString.GetStringResource("SmtpPeriodSomewherePeriodCom");
                this.Port_tb.Text = LocalizedString.GetStringResource("Num25");

                this.Sender_tb.Text = "noreply@publisher.example";
                this.Recipient_tb.Text = "recipient@mail.example";

                // OnLoaded reads DataContext and attaches the remaining handlers.
                this.Loaded += new RoutedEventHandler(OnLoaded);
            }
            base.OnInitialized(e);
        }

        #region Event Handlers

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes the wiring below run only on the first load; a second
            // Loaded would otherwise attach every handler again.
            this.Loaded -= OnLoaded;
            // Only an Account context is used; for anything else the defaults from OnInitialized
            // stay and the button's enabled state is left alone.
            if (this.DataContext != null && this.DataContext is Account)
            {
                this.Account = this.DataContext as Account;
                this.Account.PropertyChanged += OnAccountPropertyChanged;
                if (!string.IsNullOrEmpty(this.Account.RemoteMediaLocation))
                {
                    // Stored settings replace the defaults; the checkbox handlers aren't attached
                    // yet, so setting IsChecked here doesn't write back to the account.
                    SMTPData smtpdata = SMTPData.FromExportLocation(this.Account.RemoteMediaLocation);
                    this.Host_tb.Text = smtpdata.Host;
                    this.Port_tb.Text = smtpdata.Port.ToString();
                    this.Sender_tb.Text = smtpdata.Sender;
                    this.Recipient_tb.Text = smtpdata.Recipient;
                    this.UseAuthentication_cb.IsChecked = smtpdata.UseAuthentication;
                    this.EnableSSL_cb.IsChecked = smtpdata.EnableSSL;
                    this.Username_tb.Text = smtpdata.Username;
                    this.Password_tb.Text = smtpdata.Password;

                    // Reloaded settings start as unverified, so the test must be run again.
                    this.Account.IsAuthenticated = false;
                }

                bool hasHostAndPort = !string.IsNullOrEmpty(this.Host_tb.Text) && !string.IsNullOrEmpty(this.Port_tb.Text);
                bool hasAddresses = !string.IsNullOrEmpty(this.Sender_tb.Text) && !string.IsNullOrEmpty(this.Recipient_tb.Text);
                // Credentials matter only when authentication is on: an unchecked box (false or
                // null) passes, and a checked box needs both user name and password text.
                bool hasCredentials = this.UseAuthentication_cb.IsChecked != true ||
                        (this.UseAuthentication_cb.IsChecked == true && (!string.IsNullOrEmpty(this.Username_tb.Text) && !string.IsNullOrEmpty(this.Password_tb.Text)));

                // The test button is enabled only for an unverified account with host, port, both
                // addresses and, if needed, credentials; for example, auth checked with an empty
                // password keeps it disabled.
                this.Authorization_btn.IsEnabled = !this.Account.IsAuthenticated && hasHostAndPort && hasAddresses && hasCredentials;
            }
            
            this.Authorization_btn.Click += OnAuthenticateButtonClicked;
            this.DataContextChanged += OnDataContextChanged;

            this.UseAuthentication_cb.Checked += OnUseAuthenticationChanged;
            this.UseAuthentication_cb.Unchecked += OnUseAuthenticationChanged;
            this.EnableSSL_cb.Checked += OnEnableTLSChanged;
            this.EnableSSL_cb.Unchecked += OnEnableTLSChanged;

            // The user name and password inputs follow the authentication checkbox, and null
            // counts as unchecked.
            this.Username_lbl.IsEnabled = this.Username_tb.IsEnabled = this.UseAuthentication_cb.IsChecked == true;
            this.Password_lbl.IsEnabled = this.Password_tb.IsEnabled = this.UseAuthentication_cb.IsChecked == true;
            
            this.Publish_cb.SelectedIndex = 2;
        }

        private void OnUseAuthenticationChanged(object sender, RoutedEventArgs e)
        {
            this.Username_lbl.IsEnabled = this.Username_tb.IsEnabled = this.UseAuthentication_cb.IsChecked == true;
            this.Password_lbl.IsEnabled = this.Password_tb.IsEnabled = this.UseAuthentication_cb.IsChecked == true;

            // Settings are saved here only after a successful test; before that, the change stays
            // in the controls until Authenticate writes it.
            if (this.Account != null && this.Account.IsAuthenticated)
            {
                int port = 0;
                SMTPData smtpdata = new SMTPData() {
                    Host = this.Host_tb.Text,Sender = this.Sender_tb.Text,Recipient = this.Recipient_tb.Text,
                    UseAuthentication = this.UseAuthentication_cb.IsChecked == true, 
                    EnableSSL = this.EnableSSL_cb.IsChecked == true,
                    Username = this.Username_tb.Text, Password = this.Password_tb.Text
                };

                // If the port text isn't a number, Port is never assigned and keeps whatever value
                // SMTPData starts with.
                if (int.TryParse(this.Port_tb.Text, out port))
                {
                    smtpdata.Port = port;
                }
                
                // If the account raises PropertyChanged for this write, the suppression keeps
                // OnAccountPropertyChanged from treating it as an edit that resets authentication.
                this.SetIgnoreNotifications(true);
                this.Account.RemoteMediaLocation = smtpdata.GetExportLocation();
                this.SetIgnoreNotifications(false);
            }
        }

        /// <summary>
        /// Same save as OnUseAuthenticationChanged, but for the SSL checkbox; nothing is written
        /// until the account is authenticated.
        /// </summary>
        private void OnEnableTLSChanged(object sender, RoutedEventArgs e)
        {
            if (this.Account != null && this.Account.IsAuthenticated)
            {
                int port = 0;
                SMTPData smtpdata = new SMTPData()
                {
                    Host = this.Host_tb.Text,
                    Sender = this.Sender_tb.Text,
                    Recipient = this.Recipient_tb.Text,
                    UseAuthentication = this.UseAuthentication_cb.IsChecked == true,
                    EnableSSL = this.EnableSSL_cb.IsChecked == true,
                    Username = this.Username_tb.Text,
                    Password = this.Password_tb.Text
                };

                if (int.TryParse(this.Port_tb.Text, out port))
                {
                    smtpdata.Port = port;
                }

                this.SetIgnoreNotifications(true);
                this.Account.RemoteMediaLocation = smtpdata.GetExportLocation();
                this.SetIgnoreNotifications(false);
            }
        }

        private void OnAccountPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes the panel made itself are skipped.
            if (this.GetIgnoreNotifications())
                return;

            //Ignore cursor change if authorizing
            if (e.PropertyName == "IsAuthorizing" && this.Account.IsAuthorizing)
                return;

            // Any other change, including IsAuthorizing turning false, restores the normal cursor
            // after the wait cursor set by Authenticate.
            this.Cursor = System.Windows.Input.Cursors.Arrow;
                       
            // An outside change to credentials or location invalidates an earlier test.
            if (e.PropertyName == "UserName" || e.PropertyName == "Auth" || e.PropertyName == "RemoteMediaLocation")
                this.ResetAuthentication();

            bool hasHostAndPort = !string.IsNullOrEmpty(this.Host_tb.Text) && !string.IsNullOrEmpty(this.Port_tb.Text);
            bool hasAddresses = !string.IsNullOrEmpty(this.Sender_tb.Text) && !string.IsNullOrEmpty(this.Recipient_tb.Text);
            // Unlike OnLoaded, credentials here are read from Account.UserName and Account.Auth,
            // not from the text boxes.
            bool hasCredentials = this.UseAuthentication_cb.IsChecked != true ||
                (this.UseAuthentication_cb.IsChecked == true && (!string.IsNullOrEmpty(this.Account.UserName) && !string.IsNullOrEmpty(this.Account.Auth)));

            this.Authorization_btn.IsEnabled = !this.Account.IsAuthenticated && hasHostAndPort && hasAddresses && hasCredentials;

            // A successful test is reported through HasError and ErrorMessage, with an extra note
            // when the authentication checkbox is on; suppression keeps these writes from
            // re-entering this handler.
            if (this.Account.IsAuthenticated)
            {
                this.SetIgnoreNotifications(true);
                this.Account.HasError = true;
                this.Account.ErrorMessage = this.Account.IsAuthenticated ? 
                    string.Format("SMTP communications successful.{0}", 
                        ((this.UseAuthentication_cb.IsChecked == true) ? " *Unable to verify Authentication Credentials" : "")) : 
                    "Unable to connect using smtp validation";
                this.SetIgnoreNotifications(false);
            }
        }

        #endregion //Event Handlers

        /// <summary>
        /// Both accessors lock SyncContext, so the flag is always read and written under the same
        /// lock.
        /// </summary>
        private void SetIgnoreNotifications(bool value)
        {
            lock (this.SyncContext)
                this._IgnoreNotifications = value;
        }


        /// <summary>
        /// Clears old errors, shows a wait cursor and disables the button. It then tests the
        /// current field values with NetworkSocketManager.TestSMTP_Async and saves them to
        /// RemoteMediaLocation whatever the result.
        /// </summary>
        private async void Authenticate()
        {
            if (this.Account == null)
                return;

            if (this.Account != null)
            {
                this.Account.HasError = false;
                this.Account.ErrorMessage = string.Empty;
            }

            this.Cursor = Cursors.Wait;
            this.Authorization_btn.IsEnabled = false;
            int port = 0;

            SMTPData smtpdata = new SMTPData()
            {
                Host = this.Host_tb.Text,
                Sender = this.Sender_tb.Text,
                Recipient = this.Recipient_tb.Text,
                UseAuthentication = this.UseAuthentication_cb.IsChecked == true,
                EnableSSL = this.EnableSSL_cb.IsChecked == true,
                Username = this.Username_tb.Text,
                Password = this.Password_tb.Text
            };

            if (int.TryParse(this.Port_tb.Text, out port))
            {
                smtpdata.Port = port;
            }

            // Suppression is not yet on, so if the account raises a change for IsAuthenticated,
            // OnAccountPropertyChanged handles it: it restores the cursor, updates the button and,
            // on success, sets the message.
            this.Account.IsAuthenticated = await NetworkSocketManager.TestSMTP_Async(smtpdata);

            this.SetIgnoreNotifications(true);
            if (!this.Account.IsAuthenticated)
            {
                this.Account.HasError = true;
                this.Account.ErrorMessage = "Unable to authenticate communications";
            }

            // The tested settings are stored even on failure; suppression keeps this write from
            // resetting the IsAuthenticated value just set.
            this.Account.RemoteMediaLocation = smtpdata.GetExportLocation();
            this.SetIgnoreNotifications(false);
            this.Cursor = Cursors.Arrow;
        }

        private bool GetIgnoreNotifications()
        {
            bool result = false;
            lock (this.SyncContext)
                result = this._IgnoreNotifications;
            return result;
        }

        /// <summary>
        /// Clears the authorized and authenticated flags and any error without re-entering
        /// OnAccountPropertyChanged.
        /// </summary>
        private void ResetAuthentication()
        {
            if (this.Account != null)
            {
                this.SetIgnoreNotifications(true);
                this.Account.IsAuthorized = false;
                this.Account.IsAuthenticated = false;
                this.Account.HasError = false;
                this.Account.ErrorMessage = string.Empty;
                this.SetIgnoreNotifications(false);
            }
        }

        private void OnAuthenticateButtonClicked(object sender, RoutedEventArgs e)
        {
            this.Authenticate();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The old account is unsubscribed and asked to drop its notification handlers before
            // the reference is cleared.
            if (this.Account != null)
            {
                this.Account.PropertyChanged -= OnAccountPropertyChanged;
                this.Account.RemoveHandlers = true;
                this.Account.RemoveNotificationHandlers();
                this.Account = null;
            }

            if (e.NewValue != null && e.NewValue is Account)
            {
                // Fields are filled while this.Account is still null, so the checkbox handlers
                // do not save a half-loaded state.
                Account newAccount = e.NewValue as Account;
                if (!string.IsNullOrEmpty(newAccount.RemoteMediaLocation))
                {
                    SMTPData smtpdata = SMTPData.FromExportLocation(newAccount.RemoteMediaLocation);
                    this.Host_tb.Text = smtpdata.Host;
                    this.Port_tb.Text = smtpdata.Port.ToString();
                    this.Sender_tb.Text = smtpdata.Sender;
                    this.Recipient_tb.Text = smtpdata.Recipient;
                    this.UseAuthentication_cb.IsChecked = smtpdata.UseAuthentication;
                    this.EnableSSL_cb.IsChecked = smtpdata.EnableSSL;
                    this.Username_tb.Text = smtpdata.Username;
                    this.Password_tb.Text = smtpdata.Password;
                }
                else
                {
                    // With no stored location, every control is reset to the same defaults
                    // OnInitialized uses, so values from the previous account don't carry over.
                    this.Host_tb.Text = LocalizedString.GetStringResource("SmtpPeriodSomewherePeriodCom");
                    this.Port_tb.Text = LocalizedString.GetStringResource("Num25");
                    this.Sender_tb.Text = "noreply@publisher.example";
                    this.Recipient_tb.Text = "recipient@mail.example";
                    this.UseAuthentication_cb.IsChecked = false;
                    this.EnableSSL_cb.IsChecked = false;
                    this.Username_tb.Text = string.Empty;
                    this.Password_tb.Text = string.Empty;
                }

                this.Account = newAccount;
                this.Account.PropertyChanged += OnAccountPropertyChanged;
                // Here the button depends only on authentication state and the account's UserName
                // and Auth, not on the host, port and address checks used elsewhere.
                this.Authorization_btn.IsEnabled = !this.Account.IsAuthenticated && (!string.IsNullOrEmpty(this.Account.UserName) && !string.IsNullOrEmpty(this.Account.Auth));
            }
        }
    }
}
