/*
 * Fixed product description for one hardware model, created by
 * ProductConfigRetriever.GenerateProductConfigs so it can be selected by Name or ProductType.
 * Every override is a constant getter with no state, so any new instance behaves exactly like any
 * other and nothing needs initializing.
 */
using System.Windows;

using FrameWork.Versions.Base.CLR;

namespace Framework.UI.Admin
{
    #region HLC100 Product Configuration

    /// <summary>
    /// Internal, so only code in this assembly, such as ProductConfigRetriever, can create it; it
    /// adds no members beyond the ProductConfig overrides.
    /// </summary>
    internal class HLC100Config : ProductConfig
    {
        #region ProductConfig Overrides
        /// <summary>
        /// ProductConfigRetriever.GetProductConfig(string) compares this for exact, case-sensitive
        /// equality, so changing the string breaks lookups by the old name.
        /// </summary>
        public override string Name
        {
            get
            {
                return "HLC100";
            }
        }

        /// <summary>
        /// Key for GetProductConfig(ProductType); if another config returned the same value, that
        /// method would keep whichever comes later in GenerateProductConfigs.
        /// </summary>
        public override ProductType ProductType
        {
            get
            {
                return ProductType.eAVHLC100;
            }
        }

        public override string VerboseName
        {
            get
            {
                return "Lorvolin AV-HLC100";
            }
        }

        /// <summary>
        /// Becomes ProductConfigRetriever.ProductName once this config has been selected.
        /// </summary>
        public override string GenericName
        {
            get
            {
                return "AV-HLC100";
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
                return false;
            }
        }

        public override bool UsesSocialMedia
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true, while NC1IOConfig, NC1IOIPConfig, NDIRecConfig, NDIXD400Config and
        /// ThreePlay3P1 all return false.
        /// </summary>
        public override bool RequiresLatestSessionType
        {
            get
            {
                return true;
            }
        }

        public override bool UsesAnimationStoreCreator
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Format set: no 4K modes, every listed 1080 and 720 progressive rate, and interlaced but
        /// not progressive SD, with NTSC-J off.
        /// </summary>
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
                return "??";
            }
        }

        public override string UpdateVersion
        {
            get
            {
                return "??";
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
        /// Together with MinimumResY this gives a 1600 by 900 minimum, lower in height than the
        /// 1050 used by the NC1IO, NC1IOIP, NDIRec, NDIXD400 and 3P1 configs.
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
                return 900;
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
        /// A bare file name with no directory part.
        /// </summary>
        public override string LauncherScriptPath
        {
            get
            {
                return "HLC100.xml";
            }
        }
               

        /// <summary>
        /// Relative path that AppSplashPathForThisCulture splits to insert the UI culture name
        /// before the extension.
        /// </summary>
        public override string AppSplashPath
        {
            get
            {
                return "Images/GenericAppSplashScreen.bmp";
            }
        }

        // Adding "BrandingPath" to the ProductConfig abstract class
        public override string BrandingPath
        {
            get
            {
                return "Images/GenericZennoNiaLogo.PNG";
            }
        }

        #endregion ProductConfig Overrides

    }

    #endregion HLC100 Product Configuration
}
