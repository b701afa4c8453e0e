/*
 * Supplies the constant settings the admin UI reads when the product type is XD40HDMI, one of the
 * IxteZo configs that share a generic name and image files. Each getter returns a literal, so
 * instances hold no state.
 */
using FrameWork.Versions.Base.CLR;

namespace Framework.UI.Admin {
	class XD40HdmiConfig : ProductConfig {
		/// <summary>
		/// Name is "XDMINI" even though the class and ProductType are XD40HDMI; the two values are
		/// independent, so a lookup by Name sees this string, not the enum name.
		/// </summary>
		public override string Name { get { return "XDMINI"; } }
		public override ProductType ProductType { get { return ProductType.XD40HDMI; } }
		public override string VerboseName { get { return "IxteZo Mini"; } }
		public override string GenericName { get { return "IxteZo"; } }

		public override bool UsesTimecodePanel { get { return true; } }
		public override bool UsesExportMedia { get { return true; } }
		public override bool UsesImportMedia { get { return true; } }
		public override bool UsesSocialMedia { get { return true; } }
		public override bool RequiresLatestSessionType { get { return true; } }
		public override bool UsesAnimationStoreCreator { get { return true; } }

		public override bool Supports4kp60 { get { return false; } }
		public override bool Supports4kp30 { get { return false; } }

		/// <summary>
		/// Only the 30p rates are enabled at 1080 and 720, and the 24p and 60p variants stay off;
		/// this matches the XDMiniSdi format set apart from SD.
		/// </summary>
		public override bool Supports1080_60p { get { return false; } }
		public override bool Supports1080_30p { get { return true; } }
		public override bool Supports1080_24p { get { return false; } }
		public override bool Supports720_30p { get { return true; } }
		public override bool Supports720_24p { get { return false; } }

		/// <summary>
		/// This is the only IxteZo config with progressive SD on and interlaced SD off.
		/// </summary>
		public override bool SupportsProgressiveSd { get { return true; } }
		public override bool SupportsInterlacedSd { get { return false; } }

		/// <summary>
		/// NTSC-J is off, as on XD410 and XDMiniSdi, while XD460, XD8000 and XD860 turn it on.
		/// </summary>
		public override bool SupportsNtscJ { get { return false; } }

		public override string ProductID { get { return "67"; } }
		public override string UpdateVersion { get { return "88"; } }
		public override string UpdateLevel { get { return "??"; } }
		public override int MinimumResX { get { return 1600; } }
		public override int MinimumResY { get { return 1050; } }

		public override bool SupportsKvm { get { return false; } }
		public override string LauncherScriptPath { get { return "IxteZoMini.xml"; } }
		public override string AppSplashPath { get { return @"Images/AppSplashScreen.bmp"; } }
		/// <summary>
		/// Splash and branding images are shared with the other IxteZo models.
		/// </summary>
		public override string BrandingPath { get { return @"Images/TCxd300_Horizontal2.PNG"; } }
	}
}
