/*
 * Supplies the constant settings the admin UI reads when the product type is XD8000. The feature,
 * format and screen-size values are the same as in XD460 and XD860; only the names, ProductID,
 * UpdateVersion and launcher script differ.
 */
using FrameWork.Versions.Base.CLR;

namespace Framework.UI.Admin {
	class XD8000Config : ProductConfig {
		public override string Name { get { return "XD8000"; } }
		public override ProductType ProductType { get { return ProductType.XD8000; } }
		public override string VerboseName { get { return "IxteZo TCXD8000"; } }
		public override string GenericName { get { return "IxteZo"; } }

		/// <summary>
		/// Enabling these six flags matches every IxteZo config and VMC1. Only VS4000 and VSE2 turn
		/// them off, apart from VSE2's AnimationStoreCreator.
		/// </summary>
		public override bool UsesTimecodePanel { get { return true; } }
		public override bool UsesExportMedia { get { return true; } }
		public override bool UsesImportMedia { get { return true; } }
		public override bool UsesSocialMedia { get { return true; } }
		public override bool RequiresLatestSessionType { get { return true; } }
		public override bool UsesAnimationStoreCreator { get { return true; } }

		public override bool Supports4kp60 { get { return false; } }
		public override bool Supports4kp30 { get { return false; } }

		public override bool Supports1080_60p { get { return false; } }
		public override bool Supports1080_30p { get { return true; } }
		public override bool Supports1080_24p { get { return true; } }
		public override bool Supports720_30p { get { return true; } }
		public override bool Supports720_24p { get { return true; } }

		public override bool SupportsProgressiveSd { get { return false; } }
		public override bool SupportsInterlacedSd { get { return true; } }

		/// <summary>
		/// NTSC-J is on, as in XD460 and XD860 but not XD410.
		/// </summary>
		public override bool SupportsNtscJ { get { return true; } }

		public override string ProductID { get { return "63"; } }
		public override string UpdateVersion { get { return "84"; } }
		public override string UpdateLevel { get { return "??"; } }
		/// <summary>
		/// The 1600 by 1050 minimum is the same in every config shown.
		/// </summary>
		public override int MinimumResX { get { return 1600; } }
		public override int MinimumResY { get { return 1050; } }

		public override bool SupportsKvm { get { return false; } }
		/// <summary>
		/// The launcher script name follows the model number, as in the other TCXD configs.
		/// </summary>
		public override string LauncherScriptPath { get { return "IxteZo8000.xml"; } }
		public override string AppSplashPath { get { return @"Images/AppSplashScreen.bmp"; } }
		/// <summary>
		/// Splash and branding paths are the same files used by every IxteZo config shown.
		/// </summary>
		public override string BrandingPath { get { return @"Images/TCxd300_Horizontal2.PNG"; } }
	}
}
