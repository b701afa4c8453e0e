/*
 * Code-behind for a modal WPF window that shows a Group string and lets the user confirm or
 * dismiss it. OK sets DialogResult to true and closes, so ShowDialog returns true. Escape closes
 * without setting DialogResult, so ShowDialog returns false. Group is a dependency property, so
 * the XAML can bind to it, and it starts as an empty string.
 */
using System.Windows;
using System.Windows.Input;

namespace Framework.UI.Admin
{
    /// ******************************************************************
    /// <summary>
    /// NDI security dialog.
    /// </summary>
    /// ******************************************************************
    public partial class NdiSecurityDialog : Window
    {
        // ***********************************
        #region Constructor
        // ***********************************

        /// ******************************************************************
        /// <summary>
        /// Constructor
        /// </summary>
        /// ******************************************************************
        public NdiSecurityDialog()
        {
            InitializeComponent();
        }

        /// ******************************************************************
        /// <summary>
        /// OK button click. Close dialog, returning True as the DialogResult.
        /// </summary>
        /// ******************************************************************
        private void OnOkClick( object sender, RoutedEventArgs e )
        {
            // WPF allows DialogResult to be set only on a window opened with ShowDialog and throws
            // otherwise.
            DialogResult = true;
            Close();
        }

        #endregion


        // ***********************************
        #region Properties
        // ***********************************

        /// ******************************************************************
        /// <summary>
        /// Group property.
        /// </summary>
        /// ******************************************************************
        public string Group
        {
            get { return ( string )GetValue( GroupProperty ); }
            set { SetValue( GroupProperty, value ); }
        }

        /// <summary>
        /// Registered with an empty-string default, so the getter returns "" rather than null until
        /// a value is set.
        /// </summary>
        public static readonly DependencyProperty GroupProperty = DependencyProperty.Register(
                "Group", typeof( string ), typeof( NdiSecurityDialog ), new PropertyMetadata( string.Empty ) );

        #endregion

        // ***********************************
        #region Input Handling
        // ***********************************

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Escape is acted on; the event is not marked handled, so other keys reach the
            // window's controls as usual.
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        #endregion


    }
}
