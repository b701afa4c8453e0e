// Stand-in for the Wowza licence registration: the Wowza Streaming Engine and its licence server are
// not here. The user's details are checked as the server would; the licence is always refused.
using System;
using System.IO;
using System.Net.Mail;

namespace Framework.UI.Admin
{
    public static class WowzaReg
    {
        public enum WowzaRegError
        {
            OK,
            EmailInvalid,
            WowzaInstallNotFound,
            MissingField,
            LicenseRefused
        }

        /// <summary>
        /// Registers the user's details for a licence of the Wowza Streaming Engine installed on
        /// this machine (found from WMSAPP_HOME).
        /// </summary>
        public static WowzaRegError SendUserInfo(string serial, string hardwareId, UserInfoDialogModel userInfo, string previousEmail)
        {
            try
            {
                if (new MailAddress(userInfo.Email).Address != userInfo.Email)
                    return WowzaRegError.EmailInvalid;
            }
            catch (Exception)
            {
                return WowzaRegError.EmailInvalid;
            }
            if (string.IsNullOrEmpty(serial) || string.IsNullOrEmpty(userInfo.FirstName) || string.IsNullOrEmpty(userInfo.LastName))
                return WowzaRegError.MissingField;
            string home = Environment.GetEnvironmentVariable("WMSAPP_HOME");
            if (string.IsNullOrEmpty(home) || !Directory.Exists(home))
                return WowzaRegError.WowzaInstallNotFound;
            return WowzaRegError.LicenseRefused;
        }
    }
}
