using System.Linq;
using FrameWork.Versions.Base.CLR;
using System.Windows;

namespace Framework.UI.Admin {
	// Helper class to isolate UI from version classes.
	// Also, helps keep the classes neat :)
	internal abstract class ProductConfig {
		
		/// <summary>
		/// Switching over every product type pulls in every config class, which is why the
		/// class-coupling analysis warning is suppressed here.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		public static ProductConfig GetCurrentProduct() {
			// Each product type maps to exactly one config class; adding a product needs a new
			// case here as well as a new subclass.
			switch (SystemIdentityBase.GetCurrentProductType()) {
				case ProductType.VS4000: return new VS4000Config();
				case ProductType.VSE2: return new VSE2Config();
				case ProductType.XD40HDMI: return new XD40HdmiConfig();
				case ProductType.XD410: return new XD410Config();
				case ProductType.XD460: return new XD460Config();
				case ProductType.XD8000: return new XD8000Config();
				case ProductType.XD860: return new XD860Config();
				case ProductType.VMC1: return new VMC1Config();
				case ProductType.XDMINISDI: return new XDMiniSdiConfig();
			}

			// Any product type without a case falls through to null, so callers must handle a
			// missing config.
			return null;
		}

		public abstract string Name { get; }
		public abstract ProductType ProductType { get; }
		public abstract string VerboseName { get; }
		public abstract string GenericName { get; }

		/// <summary>
		/// The flags below only report what a product offers; each subclass must answer every one,
		/// since all are abstract.
		/// </summary>
		public abstract bool UsesTimecodePanel { get; }
		public abstract bool UsesExportMedia { get; }
		public abstract bool UsesImportMedia { get; }
		public abstract bool UsesSocialMedia { get; }
		public abstract bool RequiresLatestSessionType { get; }
		public abstract bool UsesAnimationStoreCreator { get; }

		public abstract bool Supports4kp60 { get; }
		public abstract bool Supports4kp30 { get; }

		public abstract bool Supports1080_60p { get; }
		public abstract bool Supports1080_30p { get; }
		public abstract bool Supports1080_24p { get; }

		public abstract bool Supports720_30p { get; }
		public abstract bool Supports720_24p { get; }

		public abstract bool SupportsProgressiveSd { get; }
		public abstract bool SupportsInterlacedSd { get; }

		public abstract bool SupportsNtscJ { get; }

		public abstract string ProductID { get; }
		public abstract string UpdateVersion { get; }
		public abstract string UpdateLevel { get; }
		/// <summary>
		/// Every shown product asks for at least 1600 by 1050.
		/// </summary>
		public abstract int MinimumResX { get; }
		public abstract int MinimumResY { get; }

		public abstract bool SupportsKvm { get; }
		public abstract string LauncherScriptPath { get; }
		public abstract string AppSplashPath { get; }
		public abstract string BrandingPath { get; }
	}
}
