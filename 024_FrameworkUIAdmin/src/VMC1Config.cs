/*
 * Supplies the fixed settings the admin UI reads for the VMC1 product: display names, which
 * optional features are on, which video formats are offered, update identifiers, minimum screen
 * size, and the launcher script and image paths. Every member is a constant getter, so instances
 * carry no state and GetCurrentProduct can build a fresh one per call.
 */
using FrameWork.Versions.Base.CLR;

namespace Framework.UI.Admin {
	class VMC1Config : ProductConfig {
		public override string Name { get { return "VMC1"; } }
		public override ProductType ProductType { get { return ProductType.VMC1; } }
		public override string VerboseName { get { return "VMC1"; } }
		/// <summary>
		/// All three name properties return the same string here.
		/// </summary>
		public override string GenericName { get { return "VMC1"; } }

		public override bool UsesTimecodePanel { get { return true; } }
		public override bool UsesExportMedia { get { return true; } }
		public override bool UsesImportMedia { get { return true; } }
		public override bool UsesSocialMedia { get { return true; } }
		public override bool RequiresLatestSessionType { get { return true; } }
		public override bool UsesAnimationStoreCreator { get { return true; } }

		/// <summary>
		/// VMC1 is the only config shown that enables either 4K mode.
		/// </summary>
		public override bool Supports4kp60 { get { return true; } }
		public override bool Supports4kp30 { get { return true; } }

		public override bool Supports1080_60p { get { return true; } }
		public override bool Supports1080_30p { get { return true; } }
		public override bool Supports1080_24p { get { return true; } }
		public override bool Supports720_30p { get { return true; } }
		public override bool Supports720_24p { get { return true; } }

		public override bool SupportsProgressiveSd { get { return false; } }
		public override bool SupportsInterlacedSd { get { return true; } }

		public override bool SupportsNtscJ { get { return false; } }

		public override string ProductID { get { return "75"; } }
		public override string UpdateVersion { get { return "43"; } }
		/// <summary>
		/// UpdateLevel returns the literal "??", as in every other config shown except VSE2.
		/// </summary>
		public override string UpdateLevel { get { return "??"; } }
		public override int MinimumResX { get { return 1600; } }
		public override int MinimumResY { get { return 1050; } }

		/// <summary>
		/// VMC1 is also the only config shown with SupportsKvm true.
		/// </summary>
		public override bool SupportsKvm { get { return true; } }
		public override string LauncherScriptPath { get { return "VMC1.xml"; } }
		public override string AppSplashPath { get { return @"Images/GenericAppSplashScreen.bmp"; } }
		/// <summary>
		/// Uses the generic splash and logo files instead of the IxteZo branding images.
		/// </summary>
		public override string BrandingPath { get { return @"Images/GenericZennoNiaLogo.PNG"; } }
	}
}
