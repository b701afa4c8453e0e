/*
 * Constant product description that mirrors NC1IOConfig in formats, media flags and minimum
 * resolution, but keeps a fixed Name with no registry check and turns KVM support off.
 * ProductConfigRetriever.GenerateProductConfigs registers it, and it is found by Name or
 * ProductType like the others.
 */
using System.Windows;

using FrameWork.Versions.Base.CLR;

namespace Framework.UI.Admin
{
    #region NC1IOIP Product Configuration

    internal class NC1IOIPConfig : ProductConfig
    {
        #region ProductConfig Overrides
        /// <summary>
        /// Fixed, unlike NC1IOConfig.Name, so lookups by this name never depend on the machine's
        /// registry.
        /// </summary>
        public override string Name
        {
            get
            {
                return "NC1IOIP";
            }
        }

        /// <summary>
        /// Differs from NC1IOConfig's value, so GetProductConfig(ProductType) can tell the two
        /// apart even though nearly all of their flags agree.
        /// </summary>
        public override ProductType ProductType
        {
            get
            {
                return ProductType.eNC1IOIP;
            }
        }

        public override string VerboseName
        {
            get
            {
                return "NC1 Studio IP";
            }
        }

        public override string GenericName
        {
            get
            {
                return "NC1IO Studio IP";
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

        /// <summary>
        /// Import on and export off, the same pair that NC1IOConfig, NDIRecConfig and
        /// NDIXD400Config return.
        /// </summary>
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
        /// The 1080 and 720 progressive support matches NC1IOConfig and HLC100Config, and 4K stays
        /// off.
        /// </summary>
        public override bool Supports1080_60p
        {
            get
            {
                return true;
            }
        }

        public override bool Supports1080_30p
        {
            get
            {
                return true;
            }
        }

        public override bool Supports1080_24p
        {
            get
            {
                return true;
            }
        }


        public override bool Supports720_30p
        {
            get
            {
                return true;
            }
        }

        public override bool Supports720_24p
        {
            get
            {
                return true;
            }
        }
        public override bool SupportsProgressiveSd
        {
            get
            {
                return false;
            }
        }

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
        /// 1600 by 1050 minimum, matching NC1IOConfig.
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

        /// <summary>
        /// Of the boolean flags, this is the only one that differs from NC1IOConfig, which returns
        /// true.
        /// </summary>
        public override bool SupportsKvm
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The file name contains a space between its two words.
        /// </summary>
        public override string LauncherScriptPath
        {
            get
            {
                return "NC1IO IP.xml";
            }
        }
        /// <summary>
        /// Empty, as in NC1IOConfig; HLC100Config and ThreePlay3P1 supply image paths instead.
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

    #endregion NC1IOIP Product Configuration
}
