/*
 * Supplies the constant settings the admin UI reads when the product type is XD410. Its feature
 * flags and formats match XD460, XD8000 and XD860 except for NTSC-J, so a change meant for the
 * whole TCXD line has to be made in all four files.
 */
using FrameWork.Versions.Base.CLR;

namespace Framework.UI.Admin {
	class XD410Config : ProductConfig {
		public override string Name { get { return "XD410"; } }
		public override ProductType ProductType { get { return ProductType.XD410; } }
		public override string VerboseName { get { return "IxteZo TCXD410"; } }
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
		/// 1080/60p is the one HD format left off; 30p and 24p are on at both 1080 and 720.
		/// </summary>
		public override bool Supports1080_60p { get { return false; } }
		public override bool Supports1080_30p { get { return true; } }
		public override bool Supports1080_24p { get { return true; } }
		public override bool Supports720_30p { get { return true; } }
		public override bool Supports720_24p { get { return true; } }

		public override bool SupportsProgressiveSd { get { return false; } }
		public override bool SupportsInterlacedSd { get { return true; } }

		/// <summary>
		/// XD410 is the only TCXD model shown with NTSC-J off.
		/// </summary>
		public override bool SupportsNtscJ { get { return false; } }

		/// <summary>
		/// ProductID and UpdateVersion are strings returned as-is, not numbers.
		/// </summary>
		public override string ProductID { get { return "66"; } }
		public override string UpdateVersion { get { return "87"; } }
		public override string UpdateLevel { get { return "??"; } }
		public override int MinimumResX { get { return 1600; } }
		public override int MinimumResY { get { return 1050; } }

		public override bool SupportsKvm { get { return false; } }
		/// <summary>
		/// Each IxteZo model has its own launcher script file even though the images are shared.
		/// </summary>
		public override string LauncherScriptPath { get { return "IxteZo410.xml"; } }
		public override string AppSplashPath { get { return @"Images/AppSplashScreen.bmp"; } }
		/// <summary>
		/// Splash and branding paths are the same files used by every IxteZo config shown.
		/// </summary>
		public override string BrandingPath { get { return @"Images/TCxd300_Horizontal2.PNG"; } }
	}
}
