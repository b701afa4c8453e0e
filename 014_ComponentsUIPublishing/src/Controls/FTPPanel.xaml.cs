/*
 * Manages the sign-in button and the authentication state of an FTP account that is bound as the
 * panel's DataContext. On first load, and whenever the DataContext changes, the panel takes the
 * Account, subscribes to its PropertyChanged event and sets whether the button is enabled. A click
 * finds the Site whose identifier matches SiteID and calls TryAuthenticate on it. The account's
 * later property changes restore the cursor, clear authorization when credentials or the remote
 * location change, and recompute IsAuthenticated and the button. A lock-guarded flag mutes the
 * handler while the panel itself writes to the account.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Components.UI.Styles;
using Framework.Publishing;
using Framework.Publishing.Descriptors;
using Framework.UI.Localization;
using System.ComponentModel;

namespace Components.UI.Publishing.Controls
{
    /// <summary>
    /// Interaction logic for FTPPanel.xaml
    /// </summary>
    public partial class FTPPanel : UserControl
    {
        #region Private fields

        /// <summary>
        /// Lock object for _IgnoreNotifications; every read and write of the flag goes through it.
        /// </summary>
        private Object SyncContext = new Object();
        /// <summary>
        /// While true, OnAccountPropertyChanged returns at once. It is set only around the panel's
        /// own writes to Account.
        /// </summary>
        private bool _IgnoreNotifications = false;
        
        #endregion

        #region Public properties

        /// <summary>
        /// Null until OnLoaded or OnDataContextChanged finds an Account in the DataContext.
        /// </summary>
        public Account Account { get; set; }
        
        #endregion

        #region Constructor

        public FTPPanel()
        {     
            // In the designer no Loaded handler is attached, so neither the account wiring nor the
            // click handler runs there.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this.Loaded += OnLoaded;
            }

            this.InitializeComponent();

        }

        #endregion        

        #region Methods

        /// <summary>
        /// Clears any earlier error, shows the wait cursor and disables the button before
        /// authentication starts. If no site matches SiteID, the cursor and button still change but
        /// nothing is started.
        /// </summary>
        private void Authenticate()
        {
            // Nothing to authenticate without an account.
            if (Account == null) return;

            // FirstOrDefault yields null when no site has this identifier.
            Site site = SiteManager.Sites.Where(aSite => aSite.Identifier == Account.SiteID).FirstOrDefault();

            if (Account != null)
            {
                Account.HasError = false;
                Account.ErrorMessage = String.Empty;
            }

            this.Cursor = Cursors.Wait;

            Authorization_btn.IsEnabled = false;

            if (site != null)
            {
                site.TryAuthenticate(Account);
            }
        }

        /// <summary>
        /// Clears the authorization, authentication and error state with notifications muted, so
        /// these writes do not re-run OnAccountPropertyChanged.
        /// </summary>
        private void ResetAuthentication()
        {
            if (Account != null)
            {
                SetIgnoreNotifications(true);
                Account.IsAuthorized = false;
                Account.IsAuthenticated = false;
                Account.HasError = false;
                Account.ErrorMessage = String.Empty;
                SetIgnoreNotifications(false);
            }
        }

        private void SetIgnoreNotifications(bool value)
        {
            lock (SyncContext)
            {
                _IgnoreNotifications = value;
            }
        }

        private bool GetIgnoreNotifications()
        {
            bool ignoreNotifications = false;

            lock (SyncContext)
            {
                ignoreNotifications = _IgnoreNotifications;
            }

            return ignoreNotifications;
        }
        #endregion
   
        #region Event Handlers

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes at once, so this setup runs only on the first load even if the control
            // is loaded again.
            this.Loaded -= OnLoaded;

            if (this.DataContext != null)
            {
                if (this.DataContext is Account)
                {
                    Account = (this.DataContext as Account);
                    Account.PropertyChanged += OnAccountPropertyChanged;

                    // Enabled only when the account is not yet authenticated and both UserName and
                    // Auth are non-empty.
                    Authorization_btn.IsEnabled = !Account.IsAuthenticated && !String.IsNullOrEmpty(Account.UserName) && !String.IsNullOrEmpty(Account.Auth);
                }
            }


            this.Authorization_btn.Click += OnAuthenticateButtonClicked;

            // Subscribed after the first setup, so every later DataContext swap goes through
            // OnDataContextChanged.
            this.DataContextChanged += OnDataContextChanged;
        }

        private void OnAuthenticateButtonClicked(object sender, RoutedEventArgs e)
        {
            Authenticate();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Detaches the previous account first, so a replaced account stops driving this panel.
            if (Account != null)
            {
                Account.PropertyChanged -= OnAccountPropertyChanged;
                Account.RemoveHandlers = true;
                Account.RemoveNotificationHandlers();
                Account = null;
            }

            if (e.NewValue != null)
            {
                if (e.NewValue is Account)
                {
                    Account = (e.NewValue as Account);
                    Account.PropertyChanged += OnAccountPropertyChanged;

                    Authorization_btn.IsEnabled = !Account.IsAuthenticated && !String.IsNullOrEmpty(Account.UserName) && !String.IsNullOrEmpty(Account.Auth);
                }
            }
        }

        void OnAccountPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (GetIgnoreNotifications()) return;

            //Only continue if we are no longer Authorizing
            if (e.PropertyName == "IsAuthorizing" && Account.IsAuthorizing) return;

            //Reset cursor to Arrow after returning from a thread
            this.Cursor = Cursors.Arrow;

            // A change to the credentials or the remote location invalidates any earlier
            // authorization.
            if (e.PropertyName == "UserName" || e.PropertyName == "Auth" || e.PropertyName == "RemoteMediaLocation")
            {
                ResetAuthentication();
            }

            // Requires authorization plus a preset name, a remote location and an encoding. For
            // example, an authorized account with an empty PresetName gives false.
            Account.IsAuthenticated = Account.IsAuthorized && !String.IsNullOrEmpty(Account.PresetName) && !String.IsNullOrEmpty(Account.RemoteMediaLocation) && Account.SelectedEncoding != null;

            // Unlike the load-time rule, this one also needs RemoteMediaLocation and is keyed on
            // IsAuthorized.
            Authorization_btn.IsEnabled = !Account.IsAuthorized && !string.IsNullOrEmpty(Account.UserName) && !string.IsNullOrEmpty(Account.Auth) && !String.IsNullOrEmpty(Account.RemoteMediaLocation);

            // Success is reported through the error fields with HasError set to true.
            // Notifications are muted so these writes do not re-enter the handler.
            if (Account.IsAuthenticated)
            {
                SetIgnoreNotifications(true);
                Account.HasError = true;
                Account.ErrorMessage = "Authentication Succeeded";
                SetIgnoreNotifications(false);
            }
        }

        #endregion
    }
}
