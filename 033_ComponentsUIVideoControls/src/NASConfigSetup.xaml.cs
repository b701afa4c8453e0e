/*
 * A user control that hosts itself in a Popup and lets the user pick a drive letter and share for
 * one NASSourceModel, then map that share. The constructor creates the popup before
 * InitializeComponent, and the Loaded handler centres it on the primary screen. The combo handlers
 * write the chosen letter and UNC path into the model, the map button passes them to
 * WNetConnectionMethods.ConnectToRemote, and Reset detaches the model and clears the selections.
 */
using Components.UI.VideoControls.API;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Framework.UI;
using Components.UI.Controls;
using Components.UI.WindowedControls;
using Framework.UI.Graphics;

namespace Components.UI.VideoControls
{
    public partial class NASConfigSetup : UserControl
    {
        #region Public Dependency Properties
        public static readonly DependencyProperty NASSourceModelProperty = DependencyProperty.Register("NASSourceModel", typeof(NASSourceModel), typeof(NASConfigSetup), new UIPropertyMetadata(null));
        public static readonly DependencyProperty NASConfigPopupProperty = DependencyProperty.Register("NASConfigPopup", typeof(Popup), typeof(NASConfigSetup), new UIPropertyMetadata(null));
        #endregion

        #region Constructors
        public NASConfigSetup()
        {
            // In the constructor the property still holds its null default, so the control always
            // creates its own Popup and becomes that popup's child.
            if (NASConfigPopup == null)
            {
                NASConfigPopup = new Popup();
                NASConfigPopup.Child = this;
                PopupHelper.SetAttach(NASConfigPopup, true);
            }

            InitializeComponent();
            Loaded += OnNASConfigSetupLoaded;
        }
        #endregion

        #region Event Handles
        void OnNASConfigSetupLoaded(object sender, RoutedEventArgs e)
        {
            if (NASConfigPopup != null)
            {
                // The DPI value divided by 100 scales both the screen and control sizes. For
                // example, a value of 150 turns a 1920x1080 screen into 2880x1620 and a 400x300
                // control into 600x450, giving a top-left of (1140, 585).
                double dPrimaryDpi = Display.PrimaryDpi / 100.0;
                double availableWidth = SystemParameters.PrimaryScreenWidth * dPrimaryDpi;
                double availableHeight = SystemParameters.PrimaryScreenHeight * dPrimaryDpi;
                double _width = Width * dPrimaryDpi;
                double _height = Height * dPrimaryDpi;
                double _x = (availableWidth / 2) - (_width / 2);
                double _y = (availableHeight / 2) - (_height / 2);
                NASConfigPopup.Placement = PlacementMode.Center;
                NASConfigPopup.PlacementRectangle = new System.Windows.Rect(_x, _y, _width, _height);
            }
        }
        #endregion

        #region Public Properties
        public NASSourceModel NASSourceModel
        {
            get { return (NASSourceModel)GetValue(NASSourceModelProperty); }
            set { SetValue(NASSourceModelProperty, value); }
        }

        public Popup NASConfigPopup
        {
            get { return (Popup)GetValue(NASConfigPopupProperty); }
            set { SetValue(NASConfigPopupProperty, value); }
        }
        #endregion

        #region UI Event Handles

        void OnMapNASDriveClicked(object sender, RoutedEventArgs e)
        {
            // Nothing happens unless a Button raised the event and a model is attached.
            if (!(sender is Button) || NASSourceModel == null)
                return;
            string isConnectToRemote = string.Empty;

            // A connection is tried only when both a drive letter and a UNC path are set;
            // otherwise the result stays empty and the popup just closes with no warning.
            if (!string.IsNullOrEmpty(NASSourceModel.MappedDriveLetter) && !string.IsNullOrEmpty(NASSourceModel.UNCPath))
            {
                isConnectToRemote = WNetConnectionMethods.ConnectToRemote(NASSourceModel.UNCPath, NASSourceModel.MappedDriveLetter, NASSourceModel.UserName, NASSourceModel.Password);
            }

            // The popup closes whether or not mapping succeeded. A non-empty string returned by
            // ConnectToRemote counts as failure and is reported in a warning dialog using the
            // txt_NASWarningMessage resource.
            this.NASConfigPopup.IsOpen = false;

            if (!string.IsNullOrEmpty(isConnectToRemote))
            {
                string mapErrorMessage = Resources["txt_NASWarningMessage"] as string;
                WarningDialogModel diag = DialogModel.OpenDialog(new WarningDialogModel("Warning", mapErrorMessage, "OK", Visibility.Visible), Application.Current.MainWindow) as WarningDialogModel;
            }
        }

        void OnCancelButtonClicked(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button))
                return;
            this.NASConfigPopup.IsOpen = false;
        }

        void OnDriveLetterComboSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox _control = sender as ComboBox;

            if (_control == null)
                return;
            string _driveLetter = _control.SelectedItem as string;

            // Only a non-empty string selection reaches the model; a cleared selection leaves the
            // previous MappedDriveLetter in place.
            if (!string.IsNullOrEmpty(_driveLetter))
            {
                NASSourceModel.MappedDriveLetter = _driveLetter;
            }
        }

        void OnShareFoldersComboSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox _control = sender as ComboBox;

            if (_control == null)
                return;
            string _selItem = _control.SelectedItem as string;

            // Without an address no path is built. The model's UNCPath setter also stores the
            // value in user settings, so choosing a share persists it.
            if (!string.IsNullOrEmpty(_selItem) && !string.IsNullOrEmpty(NASSourceModel.Address))
            {
                NASSourceModel.UNCPath = BuildUNCPath(@"\\" + NASSourceModel.Address, _selItem);
            }
        }

        #endregion

        #region Utility Functions
        /// <summary>
        /// Joins server and share with exactly one backslash between them: @"\\nas" or @"\\nas\"
        /// with "video" both give @"\\nas\video". serverName must be non-empty, because its last
        /// character is read.
        /// </summary>
        public string BuildUNCPath(string serverName, string share)
        {
            var builder = new StringBuilder();
            builder.Append(serverName);
            if (serverName[serverName.Length - 1] != '\\')
            {
                builder.Append("\\");
            }
            builder.Append(share);
            return builder.ToString();
        }


        /// <summary>
        /// Clearing NASSourceModel and the popup's DataContext detaches the control from its model.
        /// The combos then go back to their first entries, and the main window is activated.
        /// </summary>
        public void Reset()
        {
            NASSourceModel = null;
            NASConfigPopup.DataContext = null;
            this.ShareFoldersCombo.SelectedIndex = 0;
            this.DriveLetterCombo.SelectedIndex = 0;
            Application.Current.MainWindow.Activate();//bring the active window to the front
        }
        #endregion
    }
}
