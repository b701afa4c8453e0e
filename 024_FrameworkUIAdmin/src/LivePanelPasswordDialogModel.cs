/*
 * Lets an admin switch password protection on or off and set a new password, keeping the choice as
 * a single file under ProgramData. The constructor picks a product folder from the executable's
 * location and builds the file path. It then sets PasswordEnabled from whether that file exists,
 * so the dialog opens showing the current state. Ok() brings the file in line with the edited
 * state: it deletes the file when protection is off, or writes one admin line with a hashed
 * password when protection is on and a password was typed. Cancel() and Close() only dismiss the
 * dialog and leave the file alone.
 */
using System.Net.NetworkInformation;
using Framework.UI.Commands;
using Framework.UI.Models;
using Framework.UI.Utilities;
using System.IO;
using System.Reflection;
using Framework.UI.Controls;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Text;

namespace Framework.UI.Admin
{
    /// ******************************************************************
    /// <summary>
    /// Password dialog model.
    /// </summary>
    /// ******************************************************************
    public class LivePanelPasswordDialogModel : DialogModel
    {
        private bool _PasswordEnabled;
        public bool PasswordEnabled { get { return _PasswordEnabled; } set { _PasswordEnabled = value; } }

        private string _NewPassword = "";
        public string NewPassword { get { return _NewPassword; } set { _NewPassword = value; } }

        /// <summary>
        /// Full path of the password file, fixed in the constructor; both the starting
        /// PasswordEnabled value and Ok() depend on it.
        /// </summary>
        private string _PasswordFilePath;

        /// ******************************************************************
        /// <summary>
        /// Constructor
        /// </summary>
        /// ******************************************************************
        public LivePanelPasswordDialogModel() : base()
        {
            // Product folder name under ProgramData. It defaults to "IxteZo" unless the
            // executable's folder path contains "VMC1" or "3Play". This is a substring test, so
            // "VMC1" takes precedence when both appear.
            string prod = "IxteZo";

            DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));

            if (di.FullName.Contains("VMC1"))
            {
                prod = "VMC1";
            }
            else if (di.FullName.Contains("3Play"))
            {
                prod = "3Play";
            }

            _PasswordFilePath = string.Format(@"C:\ProgramData\ZennoNia\{0}\Configuration\web_passwords", prod);

            PasswordEnabled = File.Exists(_PasswordFilePath);
        }

        public override void Ok()
        {
            // With protection off, an existing file is removed so no password applies; a failed
            // delete is reported, but the dialog still closes below.
            if(!_PasswordEnabled && File.Exists(_PasswordFilePath))
            {
                try
                {
                    File.Delete(_PasswordFilePath);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Failed to remove old password. Please reboot and try again.");
                }

            }
            else if (_PasswordEnabled && !string.IsNullOrEmpty(NewPassword))
            {
                // The machine's DNS domain name becomes the middle field of the stored line; it is
                // an empty string when the machine is not in a domain, giving a line such as
                // admin::<hash>.
                string host = IPGlobalProperties.GetIPGlobalProperties().DomainName;
                // The hash covers the same three colon-joined fields that are written to the file,
                // with the password as the last one.
                string hash2 = CreateMD5(string.Format("admin:{0}:{1}", host, NewPassword));
                
                try
                {
                    // CreateMD5 returns upper-case hex, so the hash is lowered here; the file
                    // holds lower-case hex digits.
                    File.WriteAllText(_PasswordFilePath, string.Format("admin:{0}:{1}", host, hash2.ToLower()));
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Failed to write to password file. Please reboot and try again.");
                }
                
            }

            // Runs whether or not the file operation succeeded; the message box is the only report
            // of a failure.
            DialogResult = true;
            TemplatedDialog.DialogResult = true;

            if (TemplatedDialog != null)
                TemplatedDialog.Close();            
        }

        public override void Close()
        {
            if (TemplatedDialog != null)
                TemplatedDialog.Close();
        }

        public override void Cancel()
        {
            DialogResult = false;
            TemplatedDialog.DialogResult = false;

            if (TemplatedDialog != null)
                TemplatedDialog.Close();
        }

        /// <summary>
        /// The new instance re-runs the constructor, so it works out the file path and file
        /// existence again, and then takes this instance's two editable values.
        /// </summary>
        public override object Clone()
        {
            LivePanelPasswordDialogModel Clone = new LivePanelPasswordDialogModel();
            Clone.NewPassword = NewPassword;
            Clone.PasswordEnabled = PasswordEnabled;

            return Clone;
        }

        /// <summary>
        /// Returns the 32-character upper-case hex MD5 of the input's ASCII bytes; characters
        /// outside ASCII are encoded as '?' before hashing.
        /// </summary>
        protected static string CreateMD5(string input)
        {
            // Use input string to calculate MD5 hash
            using (MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
                byte[] hashBytes = md5.ComputeHash(inputBytes);

                // Convert the byte array to hexadecimal string
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    // X2 gives two upper-case hex digits per byte with zero padding, so byte 10
                    // becomes 0A.
                    sb.Append(hashBytes[i].ToString("X2"));
                }
                return sb.ToString();
            }
        }
    }



}
