/*
 * Supplies the constant settings the admin UI reads when the product type is VS4000: names,
 * feature flags, video formats, update identifiers, minimum screen size and resource paths.
 * Nothing is computed or stored, and each getter returns a literal.
 */
using FrameWork.Versions.Base.CLR;

namespace Framework.UI.Admin {
	class VS4000Config : ProductConfig {
		public override string Name { get { return "VS4000"; } }
		public override ProductType ProductType { get { return ProductType.VS4000; } }
		public override string VerboseName { get { return "TalkShow VS-4000"; } }
		/// <summary>
		/// Unlike the IxteZo models, GenericName here differs from the prefix of VerboseName
		/// only by dropping the model number.
		/// </summary>
		public override string GenericName { get { return "TalkShow"; } }

		/// <summary>
		/// All six feature flags are false here, whereas VMC1 and every IxteZo config set all six
		/// to true.
		/// </summary>
		public override bool UsesTimecodePanel { get { return false; } }
		public override bool UsesExportMedia { get { return false; } }
		public override bool UsesImportMedia { get { return false; } }
		public override bool UsesSocialMedia { get { return false; } }
		public override bool RequiresLatestSessionType { get { return false; } }
		public override bool UsesAnimationStoreCreator { get { return false; } }

		public override bool Supports4kp60 { get { return false; } }
		public override bool Supports4kp30 { get { return false; } }

		/// <summary>
		/// All five HD formats are on, the same set as VMC1 but without its 4K modes.
		/// </summary>
		public override bool Supports1080_60p { get { return true; } }
		public override bool Supports1080_30p { get { return true; } }
		public override bool Supports1080_24p { get { return true; } }
		public override bool Supports720_30p { get { return true; } }
		public override bool Supports720_24p { get { return true; } }

		public override bool SupportsProgressiveSd { get { return false; } }
		public override bool SupportsInterlacedSd { get { return true; } }

		public override bool SupportsNtscJ { get { return false; } }

		public override string ProductID { get { return "74"; } }
		/// <summary>
		/// UpdateVersion is "??" here, while every other config shown returns a digit string for
		/// it.
		/// </summary>
		public override string UpdateVersion { get { return "??"; } }
		public override string UpdateLevel { get { return "??"; } }
		public override int MinimumResX { get { return 1600; } }
		public override int MinimumResY { get { return 1050; } }

		public override bool SupportsKvm { get { return false; } }
		public override string LauncherScriptPath { get { return "TalkShow.xml"; } }
		/// <summary>
		/// Both image paths are string.Empty rather than null, as in VSE2, while LauncherScriptPath
		/// still names a script.
		/// </summary>
		public override string AppSplashPath { get { return string.Empty; } }
		public override string BrandingPath { get { return string.Empty; } }
	}
}
