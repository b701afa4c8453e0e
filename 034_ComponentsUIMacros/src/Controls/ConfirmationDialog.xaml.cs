/*
 * Code-behind for a modal yes/no window. The caller passes a title and a message, which are stored
 * before the XAML is built so the first bindings already see them. The two buttons close the
 * window by setting DialogResult to false or true. Button handlers are attached in OnInitialized
 * and detached on Unloaded, and none of this runs in the designer.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows;

using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Drawing.Text;
using System.Windows.Threading;
using FrameWork.Communication.V4CLRAccess;
using Framework.UI.Localization;
using FrameWork.Versions.CLR;

namespace Components.UI.Macros.Controls
{
    public partial class ConfirmationDialog : Window, INotifyPropertyChanged
    {
        #region Public Properties

        private string _DialogTitle = String.Empty;

        /// <summary>
        /// Gets or sets the dialog title.
        /// </summary>
        public string DialogTitle
        {
            get { return _DialogTitle; }
            set
            {
                // The old value is kept so that PropertyChanged fires only when the new string
                // differs from the old one; assigning the same text again raises nothing.
                var val = _DialogTitle;

                _DialogTitle = value;

                if (_DialogTitle != val)
                    NotifyPropertyChanged("DialogTitle");
            }

        }

        private string _DialogMessage = String.Empty;
        public string DialogMessage
        {
            get { return _DialogMessage; }
            set
            {
                var val = _DialogMessage;

                _DialogMessage = value;

                if (_DialogMessage != val)
                    NotifyPropertyChanged("DialogMessage");
            }
        }
       #endregion
       #region Constructor

        public ConfirmationDialog() : this("","")
        {
       }

        public ConfirmationDialog(string title, string message)
        {

            // Writing the backing fields rather than the properties raises no PropertyChanged. In
            // the designer the fields keep their empty defaults.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                _DialogMessage = message;
                _DialogTitle = title;
            }

            this.InitializeComponent();
        }
        #endregion
       #region protected functions

        /// <summary>
        /// Is called once the control is initialized.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInitialized(EventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {            
                // As wired here, Button_1 acts as cancel and Button_2 acts as confirm.
                this.Button_1.Click += new RoutedEventHandler(OnCancelButtonClicked);
                this.Button_2.Click += new RoutedEventHandler(OnConfirmButtonClicked);
                this.Unloaded += new RoutedEventHandler(OnUnloaded);
            }

            base.OnInitialized(e);
        }

        private void OnCancelButtonClicked(object sender, RoutedEventArgs e)
        {
            // On a window opened with ShowDialog, setting DialogResult closes it, and ShowDialog
            // returns this value.
            DialogResult = false;
        }

        private void OnConfirmButtonClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }


        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Removal works with new delegate instances because delegates compare equal by target
            // and method.
            Button_1.Click -= new RoutedEventHandler(OnCancelButtonClicked);
            Button_2.Click -= new RoutedEventHandler(OnConfirmButtonClicked);
        }
       #endregion
       #region Events

       public event PropertyChangedEventHandler PropertyChanged;

       private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

      #endregion
    }
}
