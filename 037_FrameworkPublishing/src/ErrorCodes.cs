using System;
using System.Linq;
using System.Globalization;

namespace Framework.Publishing
{
    /// <summary>
    /// Returns the native plugin error code from it's managed state
    /// </summary>
    public static class ErrorCodes
    {
        /// <summary>
        /// Accepts either the "Error: 0x" hex form produced by FormatErrorMessage or an exact,
        /// case-sensitive ErrorCode member name. Anything else gives ErrorCode.None.
        /// </summary>
        public static ErrorCode GetErrorFromString(string errorMsg)
        {
            ErrorCode result = ErrorCode.None;
            try
            {
                if (errorMsg.StartsWith("Error: 0x"))
                    result = (ErrorCode)uint.Parse(errorMsg.Replace("Error: 0x", ""), NumberStyles.HexNumber);
                else
                if (Enum.GetNames(typeof(ErrorCode)).Contains(errorMsg))
                {
                    // The index from GetNames is applied to GetValues. Both are ordered by
                    // underlying value, so the positions line up.
                    int Index = Enum.GetNames(typeof(ErrorCode)).ToList().IndexOf(errorMsg);
                    result = (ErrorCode)Enum.GetValues(typeof(ErrorCode)).GetValue(Index);
                }
            }
            catch
            {
                // A null message (StartsWith throws), bad hex digits and overflow past uint all
                // end here as None.
                result = ErrorCode.None;
            }
            return result;
        }

        /// <summary>
        /// Formats the error message as a string based hex value
        /// </summary>
        /// <param name="error">The native error code</param>
        /// <returns>The string formatted error code returned by the natvie plugin</returns>
        public static string FormatErrorMessage(ErrorCode error)
        {
            // For example, 42 becomes "Error: 0x0000002a": lower case and zero-padded to 8 digits,
            // which GetErrorFromString parses back.
            return string.Format("Error: 0x{0:x8}", (uint)error);
        }

        /// <summary>
        /// Returns the verbose message associated with that of the ErrorCode enumerator
        /// </summary>
        /// <param name="code">The errorcode to be translated</param>
        /// <returns>The string value of the detailed error message</returns>
        public static string GetVerboseErrorMessage(ErrorCode code)
        {
            string result = string.Empty;
            switch(code)
            {
                // These three codes share the credentials message.
                case ErrorCode.NoPWSupplied:
                case ErrorCode.WrongCredentials:
                case ErrorCode.AuthenticationFailed:
                    result = "The supplied user credentials are incorrect";
                    break;
                case ErrorCode.VerificationPinError:
                    result = "The supplied pin required for 2-step authentication failed";
                    break;
                case ErrorCode.VerificationPinRequired:
                    result = "The supplied user requires an additional authentication step, please enter the pin and press continue";
                    break;
                case ErrorCode.AuthorizationCancelation:
                    result = "The authentication process has been canceled";
                    break;
                case ErrorCode.AuthorizationScriptingError:
                    result = "The authentication process has encountered an exception";
                    break;
                case ErrorCode.UnhandledException:
                    result = "The plugin has encountered an unhandled exception";
                    break;
                // Every other code, including None, gets the generic message.
                default:
                    result = "Unhandled Exception encountered";
                    break;				
            }
            return result;
        }
    }
}
