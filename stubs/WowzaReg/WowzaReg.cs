// Stand-in for the Wowza licence registration (024's user info dialog sends the user's details to it): the
// Wowza Streaming Engine and its licence server are not here. The licence is always refused.
using System;
using System.IO;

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
        public static WowzaRegError SendUserInfo(string serial, string hardwareId, object userInfo, string previousEmail)
        {
            string home = Environment.GetEnvironmentVariable("WMSAPP_HOME");
            if (string.IsNullOrEmpty(home) || !Directory.Exists(home))
                return WowzaRegError.WowzaInstallNotFound;
            return WowzaRegError.LicenseRefused;
        }
    }
}
