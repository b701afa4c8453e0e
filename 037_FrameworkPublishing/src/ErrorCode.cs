using System.CodeDom.Compiler;

using System.Xml.Schema;

namespace Framework.Publishing
{
    /// <summary>
	/// This enum can be used to specify a specific error condition for exceptions in this namespace.
	/// </summary>
	public enum ErrorCode : int
	{
		None                        = 0x00000000,

		/// <summary>
		/// Complete has the same value as None, so the two cannot be told apart once converted to a
		/// number.
		/// </summary>
		Complete                    = 0x00000000,
		Success                     = 0x00000000,
		Initialization              = 0x00000001,
		ArgsNotFormated             = 0x00000002,
		
		/// <summary>
		/// This is the only negative code; code that checks for failure with "greater than zero"
		/// will miss it.
		/// </summary>
		WrongParams                 = -0x00000001,

		/// <summary>
		/// Codes that end in fff sit at the top of each range and mark the general case of that
		/// group, like WrongCredentials for the 0x1000 codes.
		/// </summary>
		WrongCredentials            = 0x00001fff,
		WrongUserName               = 0x00001001,
		WrongPassword               = 0x00001002,
		NoUserSupplied              = 0x00001003,
		NoPWSupplied                = 0x00001004,
		VerificationPinRequired     = 0x00001005,
		VerificationPinError        = 0x00001006,
		
		PortInUse                   = 0x00002001,
		NoPortSupplied              = 0x00002002,
		
		NetworkConnectionFailed     = 0x00002fff,
		
		TimeoutOnPage               = 0x00003001,
		TimeoutOnElement            = 0x00003002,
		TimeoutOnVisibility         = 0x00003003,
		
		UnableToDetermineStatus     = 0x00003fff,
		
		NoFileSupplied              = 0x00004001,
		InvalidFileSupplied         = 0x00004002,
		
		FileNotFound                = 0x00004fff,

		AuthorizationCancelation    = 0x00005000,
		AuthorizationScriptingError = 0x00005100,
		
		UploadingCancelation        = 0x00005f00,
		UploadingScriptingError     = 0x00005fff,
		
		NoURLSupplied               = 0x00006000,

		/// <summary>
		/// Error message code to be used when a password is incorrect.
		/// </summary>
		AuthenticationFailed        = 0x1ffffff0,
		
		UploadingFailed             = 0x1ffffffa,
        

		/// <summary>
		/// Error message code to be used when an error occurs due to an exception that
		/// cannot otherwise be properly classified.
		/// </summary>
		UnhandledException          = 0x7FFFFFFF,
		
	} // End enum ErrorCode

}
