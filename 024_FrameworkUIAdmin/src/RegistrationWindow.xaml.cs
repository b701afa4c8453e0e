/*
 * Code-behind for the product registration window. The user enters a serial number and
 * registration code, the window checks them against a shared Registration object, and it decides
 * whether the program may continue. On load, Init fills the labels for the product category,
 * copies the stored serial, code and hardware id into the boxes, and sets the Continue button, red
 * border and focus. Focus-loss handlers push the typed serial and code into the Registration
 * object. ContinueButton_Click pushes them again and then walks an ordered chain of checks: each
 * failure shows a message and reruns Init, while acceptance sets DialogResult to true. A
 * constructor flag decides whether closing the window still counts as accepted.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Components.UI.WindowedControls;
using FrameWork.Versions.Base.CLR;
using FrameWork.Win32Utilities.CLR;
using Framework.Debug.CLR;
using Framework.UI.Localization;

namespace Framework.UI.Admin
{
    /// ********************************************************
    /// <summary>
    /// Registration Window class
    /// </summary>
    /// ********************************************************
    public partial class RegistrationWindow : Window, IDisposable
    {
        //************************************
        #region Constructors
        //************************************

        public RegistrationWindow() {
            InitializeComponent();
        }


        public void Dispose()
        {
        }

        /// <summary>
        /// Hidden keeps the mask's layout space, unlike Collapsed, so toggling it does not move
        /// other elements.
        /// </summary>
        public void SetMaskEnabled(bool MaskEnable) {
            if (MaskEnable) {
                ScreenMask_rect.Visibility = Visibility.Visible;
            } else {
                ScreenMask_rect.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Remembering the value makes each Init run restore this serial instead of the one held by
        /// the Registration object; an empty string falls back to the stored serial.
        /// </summary>
        public void SetSerialNumberText(string serialNumber) {
            this.SerialNumberBox.Text = serialNumber;
            m_EnteredSerialToUse = serialNumber;
        }

        #endregion

        //*************************************
        #region Public Constants and Structs
        //*************************************

        public const string REGISTRATION_URL = "http://register.example/register.aspx?ProductID={0}&ToasterId={1}";

        #endregion

        //************************************
        #region Members
        //************************************
        Registration m_Registration = Registration.GetRegistrationObject();
        /// <summary>
        /// True unless the second constructor passes false; when false, Window_Closing marks every
        /// close as accepted.
        /// </summary>
        private bool m_shutDownWhenFailed = true;

        //************************************
        #region For RegistrationManager()
        private string m_EnteredSerialToUse = "";


        #endregion

        #endregion

        //************************************
        #region Public Properties
        //************************************
        public ProductType Product {
            // These properties ask the Registration object on every read, so they follow whichever
            // serial was last set on it.
            get {
                return m_Registration.ProductType();
            }
        }

        public ProductCategory ProductCategory {
            get {
                return m_Registration.ProductCategory();
            }
        }

        public ProductSku Skew {
            get {
                return m_Registration.ProductSku();
            }
        }

        public bool IsRegistered {
            get {
                return m_Registration.IsRegistered();
            }
        }

        public bool IsDeveloperMode {
            get {
                return m_Registration.IsDeveloperMode();
            }
        }

        #endregion

        //************************************
        #region Input Handling
        //************************************

        /// ****************************************************************
        /// <summary>
        /// Used to drag window around the screen using the header as a handle
        /// </summary>
        /// ****************************************************************
        private void WindowMove_DragHandler(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws when the left button is not down, so it is called only while the
            // button is pressed.
            if ( Mouse.LeftButton == MouseButtonState.Pressed )
                DragMove();
        }

        /// ****************************************************************
        /// <summary>
        /// User wishes to see options for modifying language input.
        /// </summary>
        /// ****************************************************************
        private void KeyboardOptions_Click( object sender, RoutedEventArgs e )
        {
            // Runs the Control Panel with input.dll, which opens the Windows input language
            // settings.
            SystemUtilities.RunCommandLine("control", "input.dll");
        }

        /// ****************************************************************
        /// <summary>
        /// On Continue Button Click, we check to see if the values entered
        /// are correct before allowing the program to close.
        /// </summary>
        /// ****************************************************************
        private void ContinueButton_Click( object sender, RoutedEventArgs e )
        {
            // Every SetSerialNumber call in this class lowers the serial first, so the
            // Registration object only ever sees lower-case serials from here.
            m_Registration.SetSerialNumber( SerialNumberBox.Text.ToLower() );

            // The code is passed exactly as typed, with no change of case.
            m_Registration.SetRegistrationCode( RegCodeBox.Text );

            // Looked up from the product type of the serial just set; a null result is treated as
            // an incompatible serial, but only in the category branch below.
            ProductConfig pc = ProductConfigRetriever.GetProductConfig(m_Registration.ProductType());

            // Expiry is checked first, so an expired time-limited code is rejected before any
            // product or hardware check.
            if (m_Registration.IsTimeLimitedSystem() &&
                m_Registration.TimeLimitedSystemHasExpired())
            {
                MessageBox.Show("The Registration Code for this Serial Number has expired.  Please contact the provider of your Serial Number and Registration Code.");
                Init();
            }

            // IxteZo, Edit Systems, 3Play, TalkShow, Studio or Playout.
            else if (m_Registration.ProductCategory() == ProductCategory.IxteZo ||
                m_Registration.ProductCategory() == ProductCategory.EditSystem ||
                m_Registration.ProductCategory() == ProductCategory.Games3Play ||
                m_Registration.ProductCategory() == ProductCategory.TalkShow ||
                m_Registration.ProductCategory() == ProductCategory.Studio ||
                m_Registration.ProductCategory() == ProductCategory.Playout
                )
            {
                //Perform Post Install check and if it fails, please fix message label, and update enabled state of buttons.
                if (m_Registration.ZennoNiaHardwareType() == ZennoNiaHardwareType.Ixtezo888Invalid)
                {
                    // Hardware that reports as invalid blocks registration before the serial
                    // itself is judged.
                    MessageBox.Show("Your hardware does not seem to be functioning properly. Please contact ZennoNia technical support.");
                    Init();
                }
                else if (m_Registration.ComputerPlatform() == ComputerPlatform.IxteZoPro &&
                    m_Registration.ProductCategory() != ProductCategory.TalkShow)
                {
                    //We don't allow registration for IxteZo Pro unless it's in TalkShow-mode
                    MessageBox.Show("Your computer configuration is not configured correctly. Please refer to the quickstart guide and check that your monitor is connected to the correct ports on the system.");
                    Init();
                }
                else if (m_Registration.ProductType() == ProductType.Invalid)
                {
                    // Within the listed categories, an unknown serial is rejected before anything
                    // about the code is looked at.
                    MessageBox.Show("Serial Number Invalid.");
                    Init();
                }
                else if (m_Registration.ProductType() == ProductType.Incompatible || pc == null)
                {
                    MessageBox.Show("Serial Number Invalid for this software.  Please check serial number, and download correct software from http://reg.example.");
                    Init();
                }
                else if (m_Registration.IsAvTestMode() == true) {
                    //Application should just close down here.
                    MessageBox.Show("AV Test Mode.");
                    // AV test mode is accepted without looking at the registration code.
                    DialogResult = true;
                }
                else if (m_Registration.IsRegistered() == false && RegCodeBox.Text != "")
                {
                    // A code that was typed but not accepted is reported as invalid; an empty code
                    // falls through to the branches below.
                    MessageBox.Show("Registration Code Invalid.");
                    Init();
                }
                else if (m_Registration.IsRegistered() == false && m_Registration.ProductCategory() == ProductCategory.TalkShow)
                {
                    // In this category an unregistered serial cannot continue at all, not even
                    // with a watermark.
                    MessageBox.Show("Registration Code Required.");
                    Init();
                }
                else if (m_Registration.IsRegistered() == false)
                {
                    // Reached only by a valid, compatible, unregistered serial with an empty code
                    // in a category other than TalkShow; the product is accepted and runs with a
                    // watermark.
                    MessageBox.Show("A watermark will be displayed on output.  Once your product has been registered this will be permanently removed.");
                    DialogResult = true;
                }
                else
                {
                    DialogResult = true;
                }
            }
            else if (m_Registration.PermanentDemo() == true &&
                m_Registration.IsRegistered()==false &&
                RegCodeBox.Text == "" &&
                SerialNumberBox.Text == "")//Permanent Demos can proceed without serial number of registration code, and without error message.
            {
                // For categories outside the list above, a permanent demo with both boxes empty is
                // accepted without any message.
                DialogResult = true;
            }
            else if (m_Registration.ProductType() == ProductType.Invalid)
            {
                // The remaining branches repeat the serial and code checks without the hardware,
                // platform, AV-mode and configuration tests.
                MessageBox.Show("Serial Number Invalid.");
                Init();
            }
            else if (m_Registration.ProductType() == ProductType.Incompatible)
            {
                MessageBox.Show("Serial Number Invalid for this software.  Please check serial number, and download correct software from http://reg.example.");
                Init();
            }
            else if (m_Registration.IsRegistered() == false && RegCodeBox.Text != "")
            {
                MessageBox.Show("Registration Code Invalid.");
                Init();
            }
            else if (m_Registration.IsRegistered() == false &&
                m_Registration.PermanentDemo() == true)
            {
                // Here the code box is empty and the serial is non-empty and valid, since the
                // earlier branches caught the other cases; a permanent demo is accepted in this
                // state.
                DialogResult = true;
            }
            else if (m_Registration.IsRegistered() == false)
            {
                // Any other unregistered case outside the listed categories is rejected.
                MessageBox.Show("Serial Number or Registration Code Invalid.");
                Init();
            }
            else
            {
                DialogResult = true;

            }
        }

        /// ****************************************************************
        /// <summary>
        /// User quit the registration dialog.
        /// </summary>
        /// ****************************************************************
        private void QuitButton_Click( object sender, RoutedEventArgs e )
        {
            // DialogResult is not set here; Window_Closing decides it from m_shutDownWhenFailed.
            Close();
        }

        /// ****************************************************************
        /// <summary>
        /// If the registration code text is changed, we enable the buttons.
        /// </summary>
        /// ****************************************************************
        private void RegCodeBox_TextChanged( object sender, TextChangedEventArgs e )
        {
            // Any edit re-enables Continue and hides the red border that Init shows for an empty
            // serial; the values themselves are committed only on focus loss or Continue.
            ContinueButton.IsEnabled = true;
            RedBorder.Visibility = Visibility.Collapsed;
        }

        /// ****************************************************************
        /// <summary>
        /// Send the user to the registration site using his default browser.
        /// </summary>
        /// ****************************************************************
        private void RegWebsiteButton_Click(object sender, RoutedEventArgs e)
        {
            // The serial is applied first so that Product reflects what is typed now rather than
            // what was last committed.
            m_Registration.SetSerialNumber(SerialNumberBox.Text.ToLower());

            if (Product == ProductType.Invalid)
            {
                MessageBox.Show("Serial Number Invalid.");
                return;
            }

            StringBuilder regUrl = new StringBuilder();
            string prodID = ProductConfigRetriever.GetProductConfig(Product).ProductID;
            // {0} receives the configured product ID and {1} the hardware id, giving the
            // registration page address.
            regUrl.AppendFormat(REGISTRATION_URL, prodID, m_Registration.HardwareId());

            // Owned by this window and opened with Show, so the registration window stays usable
            // while the page is open.
            Browser_Dialog bd = new Browser_Dialog() { Owner = this };
            bd.SetBrowserSource(new Uri(regUrl.ToString()));
            bd.Show();
        }

        /// ****************************************************************
        /// <summary>
        /// The serial number box was changed, enable the buttons and
        /// close the red error.
        /// </summary>
        /// ****************************************************************
        private void SerialTextChanged(object sender, TextChangedEventArgs e) {
            // Same reset as RegCodeBox_TextChanged, for the serial box.
            ContinueButton.IsEnabled = true;
            RedBorder.Visibility = Visibility.Collapsed;
        }

        private void SerialLostFocus(object sender, RoutedEventArgs e) {
            // A serial that differs, ignoring case, from the stored one unlocks the code box that
            // Init locks for a registered product, so a code can be entered for the new serial.
            if (!SerialNumberBox.Text.Equals(m_Registration.SerialNumber(), StringComparison.OrdinalIgnoreCase)) {
                RegCodeBox.IsReadOnly = false;
            }

            // The serial has to be stored after the comparison, which needs the previous stored
            // value.
            m_Registration.SetSerialNumber( SerialNumberBox.Text.ToLower());
        }

        private void RegLostFocus(object sender, RoutedEventArgs e) {
            // Committing on focus loss keeps the Registration object in step with the box before
            // Continue runs.
            m_Registration.SetRegistrationCode( RegCodeBox.Text);
        }

        #endregion

        #region Checking

        /// **************************************************************
        /// <summary>
        /// Sets up the window's texts and the state of its fields and
        /// buttons from the current registration.
        /// </summary>
        /// **************************************************************
        private void Init()
        {
            // Window texts follow the category: Games3Play, TalkShow and VirtualSetEditor have
            // their own resources, and every other category uses the default set.
            if (ProductCategory == ProductCategory.Games3Play) {
                this.Window_Label.Text = LocalizedString.GetStringResource("Register3Play");
                this.Step_Text0_Copy.Text = LocalizedString.GetStringResource("RegistrationWindow_textBlock5_3Play");
                this.visitString.Text = LocalizedString.GetStringResource("RegistrationWindow_TextBlock_1_Run_4_3Play");
            } else if (ProductCategory == ProductCategory.TalkShow) {
                this.Window_Label.Text = LocalizedString.GetStringResource("RegisterTalkShow");
                this.Step_Text0_Copy.Text = LocalizedString.GetStringResource("RegistrationWindow_textBlock5_TalkShow");
                this.visitString.Text = LocalizedString.GetStringResource("RegistrationWindow_TextBlock_1_Run_4_TalkShow");
            }
            else if (ProductCategory == ProductCategory.VirtualSetEditor) {
                this.Window_Label.Text = LocalizedString.GetStringResource("RegisterVSE");
                this.Step_Text0_Copy.Text = LocalizedString.GetStringResource("RegistrationWindow_textBlock5_VSE");
                // Virtual Set Editor on these two platforms uses its own website text; on any
                // other platform it uses the IxteZo text.
                if (m_Registration.ComputerPlatform() == ComputerPlatform.IxteZoRM2U ||
                    m_Registration.ComputerPlatform() == ComputerPlatform.IxteZoPro) {
                    this.visitString.Text = LocalizedString.GetStringResource("RegistrationWindow_TextBlock_1_Run_4_VSE");
                } else {
                    this.visitString.Text = LocalizedString.GetStringResource("RegistrationWindow_TextBlock_1_Run_4_IxteZo");
                }
            } else {
                this.Window_Label.Text = LocalizedString.GetStringResource("Register");
                this.Step_Text0_Copy.Text = LocalizedString.GetStringResource("RegistrationWindow_textBlock5_IxteZo");
                this.visitString.Text = LocalizedString.GetStringResource("RegistrationWindow_TextBlock_1_Run_4_IxteZo");
            }

            // See if we already have a serial stored.
            if (!string.IsNullOrEmpty(m_EnteredSerialToUse)) {
                // A serial given through SetSerialNumberText takes priority over the stored one on
                // every Init run, including the reruns after a rejected Continue.
                SerialNumberBox.Text = m_EnteredSerialToUse;
            } else {
                SerialNumberBox.Text = m_Registration.SerialNumber();
            }

            // The code box is refilled from the Registration object, which after a Continue holds
            // the code just typed.
            RegCodeBox.Text = m_Registration.RegistrationCode();

            HardwareIdBox.Text = m_Registration.HardwareId();
            // The hardware id is only shown, never edited.
            HardwareIdBox.IsReadOnly = true;

            // When registered, the code box is locked and Continue takes focus; SerialLostFocus
            // unlocks the box again if the serial changes.
            if (IsRegistered == true)
            {
                RegCodeBox.IsReadOnly = true;
                ContinueButton.IsEnabled = true;
                RedBorder.Visibility = Visibility.Collapsed;

                ContinueButton.Focus();
            }
            else
            {
                //Handle Closing of Registration window.
                //Permanent Demo does not need Serial Number and cannot initially be used to close the application.
                //However if a Serial Number IS entered, it CAN be used to close the application.
                if (m_Registration.ProductType() == ProductType.Invalid)
                {
                    SerialNumberBox.Focus();
                    // A permanent demo keeps Continue enabled even with no serial; the red border
                    // only marks the empty box.
                    if (m_Registration.PermanentDemo() == true)
                    {
                        if (SerialNumberBox.Text == "")
                            RedBorder.Visibility = Visibility.Visible;
                        else
                            RedBorder.Visibility = Visibility.Collapsed;

                        ContinueButton.IsEnabled = true;
                    }
                    else//Invalid is NOT Permanent Demo
                    {
                        // Otherwise Continue stays disabled while the serial box is empty; either
                        // TextChanged handler re-enables it as soon as something is typed.
                        if (SerialNumberBox.Text == "")
                        {
                            ContinueButton.IsEnabled = false;
                            RedBorder.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            ContinueButton.IsEnabled = true;
                            RedBorder.Visibility = Visibility.Collapsed;
                        }
                    }
                }
                else// not invalid
                {
                    ContinueButton.IsEnabled = true;
                    RedBorder.Visibility = Visibility.Collapsed;

                    // With a recognised serial, focus goes to the code box as the next thing to
                    // fill in.
                    RegCodeBox.Focus();
                }
            }
        }

        #endregion

        /// <summary>
        /// On load of the form
        /// </summary>
        private void RegistrationWindowLoaded( object sender, RoutedEventArgs e )
        {
            // Init runs once on load and again after each rejected Continue.
            Init();
        }

        private void Window_Closing(object sender, CancelEventArgs e) {
            // When the caller asked not to shut down on failure, every close, including Quit,
            // reports DialogResult true, so the caller goes on.
            if (m_shutDownWhenFailed == false) {
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// This is the Registration Window Constructor that allows the
        /// calling context to determine if the program should "Exit" or
        /// if it should "Continue" and not call shutdown.
        /// </summary>
        /// <param name="shutDownWhenFailed"></param>
        public RegistrationWindow(bool shutDownWhenFailed) {
            // Same setup as the parameterless constructor, which leaves the flag true.
            InitializeComponent();
            m_shutDownWhenFailed = shutDownWhenFailed;
        }
    }
}
