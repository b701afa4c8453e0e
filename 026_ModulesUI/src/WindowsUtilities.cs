using System;
using System.Security;
using Microsoft.Win32;
using System.Text;

namespace Modules.UI
{
    public class WindowsUtilities
    {

        /// <summary>
        /// Opens the per-user file dialog size list for writing; if the key does not exist nothing
        /// happens.
        /// </summary>
        public static void  CleanFileDialogPositioning()
        {
            var rkey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\ComDlg32\CIDSizeMRU", true);
            
            if (rkey != null){    CleanKey(rkey);   }
        }

        private static  void  CleanKey(RegistryKey rkey)
        {
 	        foreach (var valueName in rkey.GetValueNames()) {
                try {
                    // Each value is read as UTF-16 text and removed when it begins "Application.";
                    // values that fail to read or delete are skipped one by one.
                    var valueData = rkey.GetValue(valueName,"") as Byte[];

                    if (Encoding.Unicode.GetString(valueData).StartsWith("Application.",StringComparison.OrdinalIgnoreCase)) {
                        rkey.DeleteValue(valueName);
                    }
                } catch { }
            }
        }
    }
}
