using System;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using Framework.UI.Commands;

namespace Framework.UI.Admin
{
    /// <summary>
    /// Model for a firt time registration dialog (prompting the user to open their browser & register their Kona installation)
    /// </summary>
    public class FirstTimeRegistrationDialogModel : DialogModel
    {
        /// <summary>
        /// The placeholders are filled in this order: ProductId, HardwareId, SerialNum. The values
        /// are inserted as they are, without URL encoding.
        /// </summary>
        private const String RegistrationUrl = "http://register.ZennoNia.com/register.aspx?ProductID={0}&ToasterId={1}&SerialNo={2}";

        #region HardwareId

        private String _HardwareId;

        /// <summary>
        /// Kona's MAC address
        /// </summary>
        public String HardwareId
        {
            get
            {
                return _HardwareId;
            }
            set
            {
                _HardwareId = value;
            }
        }
        #endregion HardwareId

        #region ProductId

        private String _ProductId;

        /// <summary>
        /// The Product ID of the product (IxteZo40, IxteZo 340, etc.)
        /// </summary>
        public String ProductId
        {
            get
            {
                return _ProductId;
            }
            set
            {
                _ProductId = value;
            }
        }
        #endregion ProductId

        #region SerialNum

        private String _SerialNum;

        /// <summary>
        /// The serial number of the computer
        /// </summary>
        public String SerialNum
        {
            get
            {
                return _SerialNum;
            }
            set
            {
                _SerialNum = value;
            }
        }
        #endregion SerialNum

        /// <summary>
        /// The template system calls this function when there's a need to clone the model
        /// e.g. when the developer sets the DataContext property of a TemplatedDialog.
        /// </summary>
        /// <returns></returns>
        public override Object Clone()
        {
            // Copies all three fields, so the clone opens the same registration page. This differs
            // from FeatureRegistration.Clone, which builds a fresh instance.
            FirstTimeRegistrationDialogModel result = new FirstTimeRegistrationDialogModel();

            result._HardwareId = _HardwareId;
            result._ProductId = _ProductId;
            result._SerialNum = _SerialNum;

            return result;
        } // Clone

        /// <summary>
        /// Access to the VisitRegistrationCommand for command binding
        /// </summary>
        public ICommand VisitRegistrationCommand
        {
            get
            {
                return new DelegateCommand(VisitRegistration);
            }
        }

        /// <summary>
        /// Code-behind for the Visit Registration command button
        /// </summary>
        public void VisitRegistration()
        {
            // Opens the URL with the shell's default handler. A null field becomes an empty query
            // value.
            Process.Start(String.Format(RegistrationUrl, _ProductId, _HardwareId, _SerialNum));
        } // VisitRegistration
    } // FirstTimeRegistrationDialogModel
} // Framework.UI.Admin
