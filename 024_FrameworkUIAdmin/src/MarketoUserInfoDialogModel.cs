/*
 * Holds a user's first name, last name and email for a dialog, saves them to and loads them from a
 * registry key, and closes the dialog as accepted only once all three fields pass checks. The view
 * binds to the properties and invokes ValidateAndContinueCommand. ValidateAndContinue checks the
 * email, then the first name, then the last name, and stops at the first failure with a message
 * box. The registry methods take a key opened by the caller and use the value names FirstName,
 * LastName and Email.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Framework.UI.Commands;
using Framework.UI.Localization;
using Microsoft.Win32;
using System.Text.RegularExpressions;

namespace Framework.UI.Admin
{
    /// ******************************************************************
    /// <summary>
    /// User Info Dialog Model.
    /// </summary>
    /// ******************************************************************
    public class MarketoUserInfoDialogModel : DialogModel
    {
        public string FirstName { get { return _FirstName; } set { _FirstName = value; } }
        public string LastName { get { return _LastName; } set { _LastName = value; } }
        public string Email { get { return _Email; } set { _Email = value; } }
        public bool EditMode { get { return _EditMode; } set { _EditMode = value; } }

        public string OkButtonLabel { get { return LocalizedString.GetStringResource( "OK" ); } }
        public string CancelButtonLabel { get { return LocalizedString.GetStringResource( "Cancel" ); } }

        public void SaveToRegistry( RegistryKey regKey )
        {
            // Nulls are written as empty strings because RegistryKey.SetValue does not accept a
            // null value.
            regKey.SetValue("FirstName", FirstName ?? "");
            regKey.SetValue("LastName", LastName ?? "");
            regKey.SetValue("Email", Email ?? "");
        }

        public void LoadFromRegistry( RegistryKey regKey )
        {
            // A missing value falls back to an empty string; a value stored as another type, such
            // as a DWORD, becomes null through the as cast.
            FirstName = regKey.GetValue( "FirstName", "" ) as string;
            LastName = regKey.GetValue( "LastName", "" ) as string;
            Email = regKey.GetValue( "Email", "" ) as string;
        }

        /// <summary>
        /// Compares the three text fields ordinally and case-sensitively, plus EditMode; compareTo
        /// must not be null.
        /// </summary>
        public bool Equals( UserInfoDialogModel compareTo )
        {
            return String.Equals( FirstName, compareTo.FirstName ) &&
                String.Equals( LastName, compareTo.LastName ) &&
                String.Equals( Email, compareTo.Email ) &&
                EditMode == compareTo.EditMode;
        }

        public override object Clone()
        {
            return new MarketoUserInfoDialogModel() { FirstName = this.FirstName,
                LastName = this.LastName,
                Email = this.Email};
        }

        #region Commands
		
        public ICommand ValidateAndContinueCommand
        {
            get
            {
                // A new command object is created every time this property is read.
                return new DelegateCommand( ValidateAndContinue );
            }
        }
		
        public void ValidateAndContinue()
        {
			
            // Email is checked first, so a form with both a bad email and a blank name reports
            // only the email.
            if (!HasValidEmail)
            {
                MessageBox.Show("Email address invalid.");
                return;
            }

            // IsNullOrWhiteSpace also rejects names made only of spaces, such as "  ".
            if (string.IsNullOrEmpty(FirstName) || string.IsNullOrWhiteSpace(FirstName))
            {
                MessageBox.Show("First name invalid.");
                return;
            }

            if (string.IsNullOrEmpty(LastName) || string.IsNullOrWhiteSpace(LastName))
            {
                MessageBox.Show("Last name invalid");
                return;
            }

            // DialogResult is set even when no templated dialog is attached; a window is closed
            // only when one is.
            DialogResult = true;
		
            if ( TemplatedDialog != null )
            {
                TemplatedDialog.DialogResult = true;
                TemplatedDialog.Close();
            }
        }
		
        #endregion

        #region Member Vars

        private string _FirstName;
        private string _LastName;
        private string _Email;

        private bool _EditMode;

        public bool HasValidEmail
        {
            get
            {
                //Simple regex to validate email
                Regex emailRegex = new Regex(@"[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?", RegexOptions.IgnoreCase);
                // IsMatch looks for the pattern anywhere in the text rather than requiring the
                // whole string to match; null and empty emails both fail.
                return Email != null && emailRegex.IsMatch(Email);
                
            }
        }

        #endregion
    }
}
