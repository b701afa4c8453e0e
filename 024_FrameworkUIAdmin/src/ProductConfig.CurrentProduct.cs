/*
 * Maps the product type reported by SystemIdentityBase to the matching ProductConfig subclass. It
 * returns a new instance on each call, so callers read per-product settings through the abstract
 * type.
 */
using System.Linq;
using FrameWork.Versions.Base.CLR;
using System.Windows;

namespace Framework.UI.Admin {
	// Helper class to isolate UI from version classes.
	// Also, helps keep the classes neat :)
	abstract partial class ProductConfig {
		
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		public static ProductConfig GetCurrentProduct() {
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

			// A product type with no case above falls through to null, so the result needs a null
			// check before use.
			return null;
		}
	}
}
