/*
 * Supplies the constant settings the admin UI reads when the product type is VSE2. Each getter
 * returns a literal and nothing is stored.
 */
using FrameWork.Versions.Base.CLR;

namespace Framework.UI.Admin {
	class VSE2Config : ProductConfig {
		public override string Name { get { return "VSE2"; } }
		public override ProductType ProductType { get { return ProductType.VSE2; } }
		public override string VerboseName { get { return "ZennoNia VSE2"; } }
		public override string GenericName { get { return "VSE2"; } }

		public override bool UsesTimecodePanel { get { return false; } }
		public override bool UsesExportMedia { get { return false; } }
		public override bool UsesImportMedia { get { return false; } }
		public override bool UsesSocialMedia { get { return false; } }
		public override bool RequiresLatestSessionType { get { return false; } }
		/// <summary>
		/// AnimationStoreCreator is the only one of the six feature flags turned on for VSE2.
		/// </summary>
		public override bool UsesAnimationStoreCreator { get { return true; } }

		public override bool Supports4kp60 { get { return false; } }
		public override bool Supports4kp30 { get { return false; } }

		/// <summary>
		/// Every video format property below, SD and NTSC-J included, returns false; VSE2 is the
		/// only config shown that enables no format at all.
		/// </summary>
		public override bool Supports1080_60p { get { return false; } }
		public override bool Supports1080_30p { get { return false; } }
		public override bool Supports1080_24p { get { return false; } }
		public override bool Supports720_30p { get { return false; } }
		public override bool Supports720_24p { get { return false; } }

		public override bool SupportsProgressiveSd { get { return false; } }
		public override bool SupportsInterlacedSd { get { return false; } }

		public override bool SupportsNtscJ { get { return false; } }

		public override string ProductID { get { return "47"; } }
		/// <summary>
		/// UpdateVersion and UpdateLevel are both "1"; VSE2 is the only config shown whose
		/// UpdateLevel is not "??".
		/// </summary>
		public override string UpdateVersion { get { return "1"; } }
		public override string UpdateLevel { get { return "1"; } }
		public override int MinimumResX { get { return 1600; } }
		public override int MinimumResY { get { return 1050; } }

		public override bool SupportsKvm { get { return false; } }
		/// <summary>
		/// All three path properties are string.Empty, so unlike VS4000 no launcher script is
		/// named.
		/// </summary>
		public override string LauncherScriptPath { get { return string.Empty; } }
		public override string AppSplashPath { get { return string.Empty; } }
		public override string BrandingPath { get { return string.Empty; } }
	}
}
