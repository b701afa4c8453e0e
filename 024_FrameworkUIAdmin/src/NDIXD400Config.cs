/*
 * Constant product description registered in ProductConfigRetriever.GenerateProductConfigs and
 * found by Name or ProductType. Its format flags match NDIRecConfig, with only interlaced SD
 * enabled, but it names its own launcher script, and its verbose and generic names differ.
 */
using System.Windows;

using FrameWork.Versions.Base.CLR;

namespace Framework.UI.Admin
{
    #region NDIXD400 Product Configuration

    internal class NDIXD400Config : ProductConfig
    {
        #region ProductConfig Overrides
        public override string Name
        {
            get
            {
                return "NDIXD400";
            }
        }

        public override ProductType ProductType
        {
            get
            {
                return ProductType.eNDIXD400;
            }
        }

        /// <summary>
        /// The verbose and generic forms differ here, unlike NDIRecConfig, where both are the same
        /// string.
        /// </summary>
        public override string VerboseName
        {
            get
            {
                return "NDI ZennoNia Connect PRO";
            }
        }

        /// <summary>
        /// The returned string ends with a space; ProductConfigRetriever.ProductName passes it on
        /// unchanged once this config is selected, so labels or comparisons built from that name
        /// include the space.
        /// </summary>
        public override string GenericName
        {
            get
            {
                return "ZennoNia Connect ";
            }
        }

        public override bool UsesTimecodePanel
        {
            get
            {
                return false;
            }
        }

        public override bool UsesExportMedia
        {
            get
            {
                return false;
            }
        }

        public override bool UsesImportMedia
        {
            get
            {
                return true;
            }
        }

        public override bool UsesSocialMedia
        {
            get
            {
                return false;
            }
        }

        public override bool RequiresLatestSessionType
        {
            get
            {
                return false;
            }
        }

        public override bool UsesAnimationStoreCreator
        {
            get
            {
                return false;
            }
        }

        public override bool Supports4kp60
        {
            get
            {
                return false;
            }
        }

        public override bool Supports4kp30
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// All 1080 and 720 flags are off, as in NDIRecConfig.
        /// </summary>
        public override bool Supports1080_60p
        {
            get
            {
                return false;
            }
        }

        public override bool Supports1080_30p
        {
            get
            {
                return false;
            }
        }

        public override bool Supports1080_24p
        {
            get
            {
                return false;
            }
        }


        public override bool Supports720_30p
        {
            get
            {
                return false;
            }
        }

        public override bool Supports720_24p
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsProgressiveSd
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Interlaced SD is the only format turned on.
        /// </summary>
        public override bool SupportsInterlacedSd
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsNtscJ
        {
            get
            {
                return false;
            }
        }

        public override string ProductID
        {
            get
            {
                return "XX";
            }
        }

        public override string UpdateVersion
        {
            get
            {
                return "XX";
            }
        }

        public override string UpdateLevel
        {
            get
            {
                return "??";
            }
        }

        /// <summary>
        /// 1600 by 1050 minimum.
        /// </summary>
        public override int MinimumResX
        {
            get
            {
                return 1600;
            }
        }

        public override int MinimumResY
        {
            get
            {
                return 1050;
            }
        }

        public override bool SupportsKvm
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The launcher file name differs from the Name value, while HLC100Config and NC1IOConfig
        /// use their Name followed by .xml.
        /// </summary>
        public override string LauncherScriptPath
        {
            get
            {
                return "NDIViewer.xml";
            }
        }
        /// <summary>
        /// Splash and branding paths are empty, as in NDIRecConfig.
        /// </summary>
        public override string AppSplashPath
        {
            get
            {
                return string.Empty;
            }
        }
        // Adding "BrandingPath" to the ProductConfig abstract class
        public override string BrandingPath
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion ProductConfig Overrides
    }

    #endregion NDIXD400 Product Configuration
}
