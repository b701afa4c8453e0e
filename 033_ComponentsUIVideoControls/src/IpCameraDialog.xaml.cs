/*
 * Hosts a popup for entering or editing a named network video source, and hands the result back
 * through a callback. ShowPopup opens it in add mode, with no selected item and the Add button
 * showing. EditIpCamera opens it in edit mode for an existing NetItem, with Save showing and the
 * fields filled in. Each button closes the popup, sets PopupResult and, in most cases, calls the
 * callback with the dialog so the caller can read ResultName, ResultAddress, NetInputId and
 * SelectedItem. The popup position lives in static fields shared by every instance, and the dialog
 * type decides which fields show and how ResultAddress is built.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Controls.Primitives;

using Components.UI.Styles;
using Components.UI.Controls;

using Framework.UI.Localization;
using Components.UI.Macros;
using Framework.UI.Admin;
using Framework.UI.Graphics;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Interaction logic for IpCameraDialog.xaml
    /// </summary>
    public partial class IpCameraDialog : UserControl
    {
        /// <summary>
        /// Shared screen position of the popup. A value of 0 means unset, so the first constructor
        /// centers the popup on the primary display; for example, a 1920-wide display and a
        /// 400-wide popup give 960 - 200 = 760.
        /// </summary>
        private static  double          placementX;
        private static  double          placementY;

        /// <summary>
        /// Set by the button handlers (true for Add and Save, false for Cancel and Remove) and read
        /// through PopupResult.
        /// </summary>
        private         bool            m_result;
        private         CompletedResults m_callback;
        /// <summary>
        /// Null means add mode and non-null means edit mode; Cancel and SetButtonsSettings branch
        /// on this.
        /// </summary>
        private         NetItem         m_selected_item;
        /// <summary>
        /// Used for the duplicate-name check and for NetInputId.
        /// </summary>
        private         NetInput        m_netinput;
        /// <summary>
        /// Set only by SetDialogTypeUI, and it decides how ResultAddress builds its value.
        /// </summary>
        private         DialogType      m_type;

        /// <summary>
        /// The dialog passes itself, so the handler reads the results from its properties.
        /// </summary>
        public delegate void CompletedResults(IpCameraDialog dialog);

        /// <summary>
        /// The aliases share numeric values with the first three members, so a switch case for
        /// IpCamera also matches InputIp; listing an alias as a separate case label would duplicate
        /// a value and not compile.
        /// </summary>
        public enum DialogType
        {
            IpCamera,
            JvcCamera,
            LorvolinCamera,
            // The names the ISO monitor's network list uses for the same dialogs.
            InputIp = IpCamera,
            InputWindow = JvcCamera,
            Media = LorvolinCamera
        }

        static IpCameraDialog()
        {
        }

        public IpCameraDialog()
        {
            InitializeComponent();
            
            Display d = DisplayManager.PrimaryDisplay;

            // A stored position of exactly 0 on either axis is treated as unset and is recomputed
            // here.
            if (placementX == 0)
            {
                placementX = d.CurrentDisplayMode.Bounds.Width / 2 - this.IpCameraPopup.ActualWidth / 2;
            }

            if (placementY == 0)
            {
                placementY = d.CurrentDisplayMode.Bounds.Height / 2 - this.IpCameraPopup.ActualHeight / 2;
            }

            // With Absolute placement the rectangle's X and Y are screen coordinates, so the popup
            // does not follow this control.
            IpCameraPopup.Placement = PlacementMode.Absolute;
            IpCameraPopup.PlacementRectangle = new System.Windows.Rect(placementX, placementY, 0, 0);

            // The popup stays closed until ShowPopup or EditIpCamera opens it.
            IpCameraPopup.IsOpen = false;
        }

        public void ShowPopup(CompletedResults callback, NetInput netInput, DialogType type)
        {
            m_callback = callback;
            IpCameraPopup.IsOpen = true;

            // Removing the handler before adding it keeps repeated openings from attaching the
            // handler more than once.
            IpCameraPopup.Closed -= this.ActivateMainWindowOnPopupClosed;
            IpCameraPopup.Closed += this.ActivateMainWindowOnPopupClosed;

            m_netinput = netInput;
            m_selected_item = null;
            // The Name and Address boxes are not cleared here, so text from an earlier use stays;
            // for the IpCamera type only the user and password boxes are emptied.
            SetDialogTypeUI(type);

            AddButton.Visibility    = Visibility.Visible;
            SaveButton.Visibility   = Visibility.Collapsed;

            IpCameraPopup.PlacementRectangle = new System.Windows.Rect(placementX, placementY, 0, 0);

            // Runs last, so the button state reflects both the chosen type and the text already in
            // the boxes.
            SetButtonsSettings();
        }

        /// <summary>
        /// In edit mode the callback runs on Save and Remove but not on Cancel.
        /// </summary>
        public void EditIpCamera(NetItem item,NetInput netInput, CompletedResults callback)
        {
            m_callback = callback;
            IpCameraPopup.IsOpen = true;

            IpCameraPopup.Closed -= this.ActivateMainWindowOnPopupClosed;
            IpCameraPopup.Closed += this.ActivateMainWindowOnPopupClosed;
            IpCameraPopup.PlacementRectangle = new System.Windows.Rect(placementX, placementY, 0, 0);

            m_selected_item = item;
            m_netinput = netInput;
            AddButton.Visibility = Visibility.Collapsed;
            SaveButton.Visibility = Visibility.Visible;

            // The stored address is a full one, so it is edited under the IpCamera type, and
            // IpAddress is written into the address box as it stands.
            SetDialogTypeUI(DialogType.IpCamera);
            ResultName      = m_selected_item.Name;
            ResultAddress   = m_selected_item.IpAddress;

            SetButtonsSettings();
        }

        /// <summary>
        /// Runs on every close of the popup, whichever button caused it, and gives focus back to
        /// the main window.
        /// </summary>
        private void ActivateMainWindowOnPopupClosed(Object sender, EventArgs e)
        {
            System.Windows.Application.Current.MainWindow.Activate();
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            IpCameraPopup.IsOpen = false;
            m_result = true;

            if (m_callback != null)
            {
                m_callback(this);
            }

            // Copies the popup's current rectangle back into the shared statics, so the next
            // opening of any instance appears in the same place.
            placementX = IpCameraPopup.PlacementRectangle.X;
            placementY = IpCameraPopup.PlacementRectangle.Y;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            IpCameraPopup.IsOpen = false;
            m_result = false;

            // Cancelling an edit closes the popup silently, while cancelling an add still reports
            // back with PopupResult false.
            if (m_callback != null && m_selected_item == null)
            {
                m_callback(this);
            }

            placementX = IpCameraPopup.PlacementRectangle.X;
            placementY = IpCameraPopup.PlacementRectangle.Y;
        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            IpCameraPopup.IsOpen = false;
            // This reports false, as Cancel does, so a callback cannot tell Remove from an
            // add-mode Cancel by PopupResult alone.
            m_result = false;

            if (m_callback != null)
            {
                m_callback(this);
            }

            placementX = IpCameraPopup.PlacementRectangle.X;
            placementY = IpCameraPopup.PlacementRectangle.Y;
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            IpCameraPopup.IsOpen = false;
            m_result = true;

            // The item is updated before the callback runs, so the callback sees the new name and
            // address; in edit mode the type is IpCamera, so the address is the raw box text.
            if (m_selected_item != null)
            {
                m_selected_item.UpdateIpItem(ResultName,ResultAddress);
            }

            if (m_callback != null)
            {
                m_callback(this);
            }

            placementX = IpCameraPopup.PlacementRectangle.X;
            placementY = IpCameraPopup.PlacementRectangle.Y;
        }

        private void OnTextChanged(object sender, RoutedEventArgs e)
        {
            // Checks the button state again on each text change, so the duplicate-name check
            // follows what is typed.
            SetButtonsSettings();
        }

        private void SetDialogTypeUI(DialogType type)
        {
            m_type = type;

            switch (m_type)
            {
                case DialogType.IpCamera:
                // Any unlisted type is handled the same way as IpCamera.
                default:
                    {
                        AddressLabel.Content                = LocalizedString.GetStringResource("URL");
                        this.expander.Visibility            = System.Windows.Visibility.Visible;
                        this.UserStack.Visibility           = System.Windows.Visibility.Collapsed;
                        this.PasswordStack.Visibility       = System.Windows.Visibility.Collapsed;
                        this.Dialog_Title.Content           = LocalizedString.GetStringResource("NetworkVideoConfiguration");

                        // Only this branch empties the credential boxes; the Jvc and Lorvolin
                        // branches keep whatever text was there before.
                        UserTextBox.Text                    = "";
                        PassTextBox.Text                    = "";
                    }
                    break;
                case DialogType.JvcCamera:
                    {
                        AddressLabel.Content                = LocalizedString.GetStringResource("IpAllCaps");
                        this.expander.Visibility            = System.Windows.Visibility.Collapsed;
                        this.UserStack.Visibility           = System.Windows.Visibility.Visible;
                        this.PasswordStack.Visibility       = System.Windows.Visibility.Visible;
                        this.Dialog_Title.Content           = LocalizedString.GetStringResource("JvcCameraConfiguration");
                    }
                    break;
                case DialogType.LorvolinCamera:
                    {
                        AddressLabel.Content                = LocalizedString.GetStringResource("IpAllCaps");
                        this.expander.Visibility            = System.Windows.Visibility.Collapsed;
                        this.UserStack.Visibility           = System.Windows.Visibility.Visible;
                        this.PasswordStack.Visibility       = System.Windows.Visibility.Visible;
                        this.Dialog_Title.Content           = LocalizedString.GetStringResource("LorvolinCameraConfiguration");
                    }
                    break;
            }
        }

        public bool PopupResult
        {
            get { return m_result; }
            // Public setter, so a caller can also overwrite the result the buttons recorded.
            set { m_result = value; }
        }

        public String ResultName
        {
            get { return NameTextBox.Text; }
            set { NameTextBox.Text = value; }
        }

        /// <summary>
        /// The getter builds its value from the current type, but the setter stores raw text. A
        /// value read back after setting it is therefore the same only under the IpCamera type.
        /// </summary>
        public String ResultAddress
        {
            get
            {
                switch (m_type)
                {
                    case DialogType.IpCamera:
                    default:
                        {
                            return AddressTextBox.Text;
                        }
                    case DialogType.JvcCamera:
                        {
                            // An empty user name leaves out the credentials, even when a password
                            // is filled in.
                            if (string.IsNullOrEmpty(UserTextBox.Text))
                            {
                                return "rtsp://" + AddressTextBox.Text + ":554/stream";
                            }
                            else
                            {
                                return "rtsp://" + UserTextBox.Text + ":" + PassTextBox.Text + "@" + AddressTextBox.Text + ":554/stream";
                            }
                        }
                    case DialogType.LorvolinCamera:
                        {
                            if (string.IsNullOrEmpty(UserTextBox.Text))
                            {
                                return "rtsp://" + AddressTextBox.Text + ":554/MediaInput/h264";
                            }
                            else
                            {
                                return "rtsp://" + UserTextBox.Text + ":" + PassTextBox.Text + "@" + AddressTextBox.Text + ":554/MediaInput/h264";
                            }
                        }
                }
            }
            set
            {
                AddressTextBox.Text = value;
            }
        }

        public Int32 NetInputId
        {
            // Reads from the NetInput that ShowPopup or EditIpCamera stored.
            get { return m_netinput.ListID; }
        }

        public NetItem SelectedItem
        {
            get { return m_selected_item; }
        }

        /// <summary>
        /// Enables Add and Save only when both the name and the address box are non-empty and the
        /// name is not found on the live list. While editing, keeping the item's own name is always
        /// allowed, since the item is on the list under that name.
        /// </summary>
        private void SetButtonsSettings()
        {
            if (m_selected_item != null)
            {
                // In edit mode the type is always IpCamera, so ResultAddress here is the address
                // box text.
                if (!String.IsNullOrEmpty(ResultName) && !String.IsNullOrEmpty(ResultAddress))
                {
                    // string.Equals is ordinal and case-sensitive, so changing only the letter
                    // case of the name still goes through the live-list check.
                    if (m_selected_item.Name.Equals(ResultName))
                    {
                        this.ErrorText.Visibility   = System.Windows.Visibility.Collapsed;
                        this.SaveButton.IsEnabled   = true;
                        this.AddButton.IsEnabled    = true;
                    }
                    else
                    {
                        // Only a result above zero blocks the name; zero or a negative result lets
                        // it through.
                        if (m_netinput != null && m_netinput.FindOnLiveList(ResultName) > 0)
                        {
                            this.ErrorText.Visibility   = System.Windows.Visibility.Visible;
                            this.SaveButton.IsEnabled   = false;
                            this.AddButton.IsEnabled    = false;
                        }
                        else
                        {
                            this.ErrorText.Visibility   = System.Windows.Visibility.Collapsed;
                            this.SaveButton.IsEnabled   = true;
                            this.AddButton.IsEnabled    = true;
                        }
                    }
                }
                else
                {
                    // This branch does not change ErrorText, so an error shown earlier stays
                    // visible.
                    SaveButton.IsEnabled = false;
                    AddButton.IsEnabled = false;
                }
            }
            else
            {
                // Add mode checks the raw address box, because for the Jvc and Lorvolin types
                // ResultAddress is never empty, as it always contains the rtsp prefix.
                if (!String.IsNullOrEmpty(ResultName) && !String.IsNullOrEmpty(AddressTextBox.Text))
                {
                    if (m_netinput != null && m_netinput.FindOnLiveList(ResultName) > 0)
                    {
                        this.ErrorText.Visibility   = System.Windows.Visibility.Visible;
                        this.SaveButton.IsEnabled   = false;
                        this.AddButton.IsEnabled    = false;
                    }
                    else
                    {
                        this.ErrorText.Visibility   = System.Windows.Visibility.Collapsed;
                        this.SaveButton.IsEnabled   = true;
                        this.AddButton.IsEnabled    = true;
                    }
                }
                else
                {
                    // In add mode, empty fields also hide the duplicate-name error.
                    this.ErrorText.Visibility       = System.Windows.Visibility.Collapsed;
                    SaveButton.IsEnabled            = false;
                    AddButton.IsEnabled             = false;
                }
            }

        }
    }
}
