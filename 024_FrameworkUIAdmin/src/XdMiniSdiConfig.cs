/*
 * Supplies the constant settings the admin UI reads when the product type is XDMINISDI. Unlike
 * XD40HDMI, whose Name is "XDMINI", Name here spells out the product type, while VerboseName adds
 * SDI to the Mini model name.
 */
using FrameWork.Versions.Base.CLR;

namespace Framework.UI.Admin {
	class XDMiniSdiConfig : ProductConfig {
		public override string Name { get { return "XDMINISDI"; } }
		public override ProductType ProductType { get { return ProductType.XDMINISDI; } }
		public override string VerboseName { get { return "IxteZo Mini SDI"; } }
		public override string GenericName { get { return "IxteZo"; } }

		/// <summary>
		/// All six feature flags are on, as in the other IxteZo configs.
		/// </summary>
		public override bool UsesTimecodePanel { get { return true; } }
		public override bool UsesExportMedia { get { return true; } }
		public override bool UsesImportMedia { get { return true; } }
		public override bool UsesSocialMedia { get { return true; } }
		public override bool RequiresLatestSessionType { get { return true; } }
		public override bool UsesAnimationStoreCreator { get { return true; } }

		public override bool Supports4kp60 { get { return false; } }
		public override bool Supports4kp30 { get { return false; } }

		/// <summary>
		/// Only the 30p rates are on at 1080 and 720, the same HD set as XD40HDMI.
		/// </summary>
		public override bool Supports1080_60p { get { return false; } }
		public override bool Supports1080_30p { get { return true; } }
		public override bool Supports1080_24p { get { return false; } }
		public override bool Supports720_30p { get { return true; } }
		public override bool Supports720_24p { get { return false; } }

		/// <summary>
		/// SD is the reverse of XD40HDMI: interlaced is on and progressive is off.
		/// </summary>
		public override bool SupportsProgressiveSd { get { return false; } }
		public override bool SupportsInterlacedSd { get { return true; } }

		/// <summary>
		/// NTSC-J is off, as on XD40HDMI and XD410.
		/// </summary>
		public override bool SupportsNtscJ { get { return false; } }

		public override string ProductID { get { return "68"; } }
		/// <summary>
		/// UpdateVersion is "69" while ProductID is "68"; the two are separate strings and neither
		/// is derived from the other.
		/// </summary>
		public override string UpdateVersion { get { return "69"; } }
		public override string UpdateLevel { get { return "??"; } }
		public override int MinimumResX { get { return 1600; } }
		public override int MinimumResY { get { return 1050; } }

		public override bool SupportsKvm { get { return false; } }
		public override string LauncherScriptPath { get { return "IxteZoMiniSdi.xml"; } }
		public override string AppSplashPath { get { return @"Images/AppSplashScreen.bmp"; } }
		/// <summary>
		/// Splash and branding paths are the same files used by every IxteZo config shown.
		/// </summary>
		public override string BrandingPath { get { return @"Images/TCxd300_Horizontal2.PNG"; } }
	}
}
