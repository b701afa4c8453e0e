/*
 * Tracks whether a file-copy account bound as the panel's DataContext is ready to publish. Here
 * that means the account has a preset and a destination folder that exists. On first load, and on
 * each DataContext change, the panel takes the Account, computes IsAuthenticated and subscribes to
 * PropertyChanged. Every later property change repeats the same computation. The folder button
 * lets the user pick RemoteMediaLocation through a Windows Forms dialog. A change of encoding
 * group also decides whether the media type can be chosen and which media type applies.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Components.UI.Styles;
using Framework.Publishing;
using Framework.Publishing.Descriptors;
using Framework.UI.Localization;
using System.ComponentModel;

namespace Components.UI.Publishing.Controls
{
    /// <summary>
    /// Interaction logic for FilecopyPanel.xaml
    /// </summary>
    public partial class FilecopyPanel : UserControl
    {
        #region Public properties

        /// <summary>
        /// Null until an Account is found in the DataContext.
        /// </summary>
        public Account Account { get; set; }
        
        #endregion

        #region Constructor

        public FilecopyPanel()
        {
            // In the designer no Loaded handler is attached, so no account wiring or dialog button
            // runs.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this.Loaded += OnLoaded;
            }

            this.InitializeComponent();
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
                    bool LocationOK= false;
                    Account = (this.DataContext as Account);
                    if (!string.IsNullOrEmpty(Account.RemoteMediaLocation))
                    {
                        // A location counts only if the directory exists and the path does not end
                        // with a colon. For example, "D:" fails even when the drive exists, while
                        // "D:\Media" can pass.
                        LocationOK = System.IO.Directory.Exists(Account.RemoteMediaLocation) && !Account.RemoteMediaLocation.EndsWith(":");
                    }

                    // A non-default account also needs a selected encoding. The default account
                    // needs only a preset and a valid location.
                    if (!Account.IsDefault)
                        Account.IsAuthenticated = !string.IsNullOrEmpty (Account.PresetName) && LocationOK && (Account.SelectedEncoding !=null);
                    else
                        Account.IsAuthenticated = !string.IsNullOrEmpty(Account.PresetName) && LocationOK ;

                    Account.PropertyChanged += OnAccountPropertyChanged;
                }
            }

            this.DataContextChanged += OnDataContextChanged;

            // The picker is wired after the account setup, on the first load only.
            DirectoryPicker_btn.Click +=new RoutedEventHandler(OnDirectoryPickerButtonClicked);
        }

        private void OnDirectoryPickerButtonClicked(object sender, RoutedEventArgs e)
        {
            // The using block disposes the Windows Forms dialog. Cancelling leaves
            // RemoteMediaLocation unchanged.
            using (System.Windows.Forms.FolderBrowserDialog browseloc = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (browseloc.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Account.RemoteMediaLocation = browseloc.SelectedPath;
                }
            }
        }
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Detaches the previous account first, so it no longer recomputes state through this
            // panel.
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
                    Account = e.NewValue as Account;

                    bool LocationOK = false;
                    Account = this.DataContext as Account;
                    if (!string.IsNullOrEmpty(Account.RemoteMediaLocation))
                    {
                        LocationOK = System.IO.Directory.Exists(Account.RemoteMediaLocation) && !Account.RemoteMediaLocation.EndsWith(":");
                    }

                    if (!Account.IsDefault)
                        Account.IsAuthenticated = !string.IsNullOrEmpty(Account.PresetName) && LocationOK && (Account.SelectedEncoding != null);
                    else
                        Account.IsAuthenticated = !string.IsNullOrEmpty(Account.PresetName) && LocationOK;


                    Account.PropertyChanged += OnAccountPropertyChanged;
                }
            }

        }

        void OnAccountPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            bool LocationOK = false;
           // If the group supports both stills and clips, the user may choose and the type starts
           // as Both. Otherwise the type is fixed to what the group supports: a clips-only group
           // gives Clips, and a group supporting neither gives Stills.
           if (e.PropertyName == "SelectedEncodingGroup" && Account.SelectedEncodingGroup !=null )
           {
               Account.CanSetMediaType = Account.SelectedEncodingGroup.SupportsStills && Account.SelectedEncodingGroup.SupportsClips;
               Account.MediaType = Account.CanSetMediaType? MediaType.Both : (Account.SelectedEncodingGroup.SupportsClips? MediaType.Clips: MediaType.Stills);
           }

           // Recomputed on every property change, not only on location changes, so each
           // notification checks the file system.
           if (!string.IsNullOrEmpty (Account.RemoteMediaLocation))
            {
               LocationOK = System.IO.Directory.Exists(Account.RemoteMediaLocation) && !Account.RemoteMediaLocation.EndsWith(":");
            }
            if (!Account.IsDefault)
                Account.IsAuthenticated = !string.IsNullOrEmpty(Account.PresetName) && LocationOK && (Account.SelectedEncoding != null);
            else
                Account.IsAuthenticated = !string.IsNullOrEmpty(Account.PresetName) && LocationOK;
        }

        #endregion
    }
}
