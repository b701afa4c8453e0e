/*
 * Manages sign-in for a plugin account bound as the DataContext, in one of two modes chosen from
 * the matched site's metadata. In credential mode the button needs a user name and an Auth value.
 * In web sign-in mode it needs only a preset name in PresetName_tb. A click finds the Site by
 * SiteID and calls TryAuthenticate on it. The account's property changes then restore the cursor,
 * recompute IsAuthenticated and the button, and post a success message. A lock-guarded flag mutes
 * the handler during the panel's own writes to the account, so those writes do not re-enter it.
 */
using System;
using System.Linq;
using Components.UI.Styles;
using Framework.Publishing;
using Framework.Publishing.Descriptors;
using Framework.UI.Localization;
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Components.UI.Publishing.Controls
{
    /// <summary>
    /// Interaction logic for PluginPanel.xaml
    /// </summary>
    public partial class PluginPanel : UserControl
    {
        #region Private fields

        /// <summary>
        /// Lock object for _IgnoreNotifications; every read and write of the flag goes through it.
        /// </summary>
        private Object SyncContext = new Object();
        /// <summary>
        /// While true, OnAccountPropertyChanged stops right after resetting the cursor.
        /// </summary>
        private bool _IgnoreNotifications = false;

        #endregion
        
        #region Public properties

        /// <summary>
        /// Defaults to false. It is set from site.Metadata.UseWebAuthentication whenever an account
        /// is taken, and it selects the branch in OnAccountPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty UseWebAuthenticationProperty = DependencyProperty.Register("UseWebAuthentication", typeof(bool), typeof(PluginPanel), new PropertyMetadata(false));
        public bool UseWebAuthentication 
        {
            get { return (bool)GetValue(UseWebAuthenticationProperty); }
            set { SetValue(UseWebAuthenticationProperty, value); }
        }

        /// <summary>
        /// Null until an Account is found in the DataContext.
        /// </summary>
        public Account Account { get; set; }
        
        #endregion

        #region Constructor

        public PluginPanel()
        {
            // In the designer no Loaded handler is attached, so no account or click wiring runs.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this.Loaded += OnLoaded;
            }

            this.InitializeComponent(); 
        }

        #endregion        

        #region Methods

        /// <summary>
        /// Shows the wait cursor, disables the button and clears the error fields, then calls
        /// TryAuthenticate only if a site matches SiteID.
        /// </summary>
        private void Authenticate()
        {
            // Nothing to authenticate without an account.
            if (Account == null) return;

            Site site = SiteManager.Sites.Where(aSite => aSite.Identifier == Account.SiteID).FirstOrDefault();

            this.Cursor = Cursors.Wait;

            Auth_btn.IsEnabled = false;

            Account.HasError = false;
            Account.ErrorMessage = String.Empty;

            if (site != null)
            {
                site.TryAuthenticate(Account);
            }
        }

        /// <summary>
        /// Writes each flag only when it is currently true, with notifications muted. HasError and
        /// ErrorMessage are left as they are.
        /// </summary>
        private void ResetAuthentication()
        {
            if (Account != null)
            {
                SetIgnoreNotifications(true);
                if (Account.IsAuthorized)
                {
                    Account.IsAuthorized = false;
                }
                if (Account.IsAuthenticated)
                {
                    Account.IsAuthenticated = false;
                }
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
            // Unsubscribes at once, so this setup runs only on the first load.
            this.Loaded -= OnLoaded;

            if (this.DataContext != null)
            {
                if (this.DataContext is Account)
                {
                    Account = (this.DataContext as Account);
                    Account.PropertyChanged += OnAccountPropertyChanged;

                    // Replaced below when the site uses web sign-in.
                    Auth_btn.IsEnabled = !Account.IsAuthorizing && !Account.IsAuthenticated && !string.IsNullOrEmpty(Account.UserName) && !string.IsNullOrEmpty(Account.Auth);

                    // A SiteID with no matching site leaves web sign-in off.
                    Site site = SiteManager.Sites.Where(aSite => aSite.Identifier == Account.SiteID).FirstOrDefault();
                    UseWebAuthentication = site != null && site.Metadata.UseWebAuthentication;
                    // In web mode the button reads the preset name straight from the text box
                    // rather than from the credentials.
                    if (UseWebAuthentication)
                        Auth_btn.IsEnabled = !String.IsNullOrEmpty(PresetName_tb.Text) && !Account.IsAuthenticated;


                }
            }


            // The click handler is attached once, on the first load.
            this.Auth_btn.Click += OnAuthenticateButtonClicked;

            this.DataContextChanged += OnDataContextChanged;
        }

        private void OnAuthenticateButtonClicked(object sender, RoutedEventArgs e)
        {
            Authenticate();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Account != null)
            {
                // Detaches the previous account first, so it stops driving this panel.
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
                        // Uses the credential rule whatever the mode. OnAccountPropertyChanged
                        // recomputes the button on the next account change.
                        Auth_btn.IsEnabled = !Account.IsAuthenticated && !string.IsNullOrEmpty(Account.UserName) && !string.IsNullOrEmpty(Account.Auth);

                        Site site = SiteManager.Sites.Where(aSite => aSite.Identifier == Account.SiteID).FirstOrDefault();
                        // A SiteID with no matching site leaves web sign-in off.
                        UseWebAuthentication = site != null && site.Metadata.UseWebAuthentication;
                    }
                }
           
        }

        void OnAccountPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //Reset cursor to Arrow after returning from a thread
            this.Cursor = Cursors.Arrow;

            // The cursor reset above also happens for muted notifications.
            if (GetIgnoreNotifications()) return;

            if (!UseWebAuthentication)
            {
                // Authentication is allowed unless a clips preset is required, the clips media
                // type is selected and no dependency is chosen. For example, both flags true with
                // SelectedClipsDependency equal to Guid.Empty gives false.
                bool EnableAuthentication = !Account.RequiresClipsPreset || !Account.ClipsMediaTypeSelected || Account.SelectedClipsDependency != Guid.Empty;
                Auth_btn.IsEnabled = !Account.IsAuthorizing && !Account.IsAuthenticated && !string.IsNullOrEmpty(Account.UserName) && !string.IsNullOrEmpty(Account.Auth) && EnableAuthentication;
                

               
                //Only continue if we are no longer Authorizing
                if (e.PropertyName == "IsAuthorizing" && Account.IsAuthorizing) return;

               

                // A change of credentials clears any earlier authorization.
                if (e.PropertyName == "UserName" || e.PropertyName == "Auth")
                {
                    ResetAuthentication();
                }

                // Requires authorization, a preset name and a satisfied clips-dependency rule.
                Account.IsAuthenticated = Account.IsAuthorized && !String.IsNullOrEmpty(Account.PresetName) && EnableAuthentication;
                    
                // The message depends only on IsAuthorized and PresetName, not on
                // EnableAuthentication. It is written with notifications muted.
                if (Account.IsAuthorized && !string.IsNullOrEmpty(Account.PresetName))
                {
                    SetIgnoreNotifications(true);
                    Account.HasError = true;
                    Account.ErrorMessage = "Authentication Succeeded";
                    SetIgnoreNotifications(false);
                }

                // Adds a period to any message that lacks one, so "Authentication Succeeded"
                // becomes "Authentication Succeeded.". The muted write keeps the handler from
                // running again.
                if (!string.IsNullOrEmpty(Account.ErrorMessage) && !Account.ErrorMessage.EndsWith("."))
                {
                    SetIgnoreNotifications(true);
                    Account.ErrorMessage += ".";
                    SetIgnoreNotifications(false);
                }

                
            }
            else
            {
                // Same clips-dependency rule as in credential mode.
                bool EnableAuthentication = !Account.RequiresClipsPreset || !Account.ClipsMediaTypeSelected || Account.SelectedClipsDependency != Guid.Empty;

                Auth_btn.IsEnabled = !Account.IsAuthorizing && !Account.IsAuthenticated && !String.IsNullOrEmpty(PresetName_tb.Text) && EnableAuthentication;

                // In web mode only the end of an authorization run, when IsAuthorizing turns
                // false, updates IsAuthenticated and the message. Other changes only refresh the
                // button.
                if (e.PropertyName == "IsAuthorizing")
                {
                    if (Account.IsAuthorizing) return;
                    //Reset cursor to Arrow after returning from a thread
                    this.Cursor = Cursors.Arrow;

                    Account.IsAuthenticated = Account.IsAuthorized && !String.IsNullOrEmpty(Account.PresetName) && EnableAuthentication;

                    if (Account.IsAuthorized && !string.IsNullOrEmpty(Account.PresetName))
                    {
                        SetIgnoreNotifications(true);
                        Account.HasError = true;
                        Account.ErrorMessage = "Authentication Succeeded";
                        SetIgnoreNotifications(false);
                    }

                    if (!string.IsNullOrEmpty(Account.ErrorMessage) && !Account.ErrorMessage.EndsWith("."))
                    {
                        SetIgnoreNotifications(true);
                        Account.ErrorMessage += ".";
                        SetIgnoreNotifications(false);
                    }
                }
            }

            this.Cursor = Cursors.Arrow;
        }

        #endregion
    }
}
