/*
 * Product description derived from ThreePlayBaseConfig rather than directly from ProductConfig,
 * with every media flag on and every listed video format except progressive SD, including 4K and
 * NTSC-J. ProductConfigRetriever.GenerateProductConfigs registers it like the other configs, and
 * its overrides hold no state.
 */
using System.Windows;

using FrameWork.Versions.Base.CLR;

namespace Framework.UI.Admin
{
    #region 3P1 Configuration

    /// <summary>
    /// Inherits ThreePlayBaseConfig, so any ProductConfig virtual hooks that base class overrides
    /// apply here too.
    /// </summary>
    public class ThreePlay3P1 : ThreePlayBaseConfig
    {
        #region ProductConfig Overrides

        public override int NumInputs
        {
            get
            {
                return 4;
            }
        }

        public override string Name
        {
            get
            {
                return "3P1";
            }
        }

        public override ProductType ProductType
        {
            get
            {
                return ProductType.e3P1;
            }
        }

        public override string VerboseName
        {
            get
            {
                return "3Play 3P1";
            }
        }

        public override string GenericName
        {
            get
            {
                return "3Play";
            }
        }

        /// <summary>
        /// Timecode, export, import and social media flags are all true here, while HLC100Config,
        /// NC1IOConfig, NC1IOIPConfig, NDIRecConfig and NDIXD400Config turn most of them off.
        /// </summary>
        public override bool UsesTimecodePanel
        {
            get
            {
                return true;
            }
        }

        public override bool UsesExportMedia
        {
            get
            {
                return true;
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
                return true;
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

        /// <summary>
        /// The 4K flags are true here, while HLC100Config, NC1IOConfig, NC1IOIPConfig, NDIRecConfig
        /// and NDIXD400Config return false.
        /// </summary>
        public override bool Supports4kp60
        {
            get
            {
                return true;
            }
        }

        public override bool Supports4kp30
        {
            get
            {
                return true;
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

        public override bool SupportsInterlacedSd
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

        /// <summary>
        /// NTSC-J is enabled while progressive SD stays off.
        /// </summary>
        public override bool SupportsNtscJ
        {
            get
            {
                return true;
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
        /// 1600 by 1050 minimum screen size.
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

        public override string LauncherScriptPath
        {
            get
            {
                return "3Play.xml";
            }
        }
        /// <summary>
        /// A relative image path that AppSplashPathForThisCulture rewrites with the culture name;
        /// under fr-FR, for example, the .bmp file name gains .fr-FR before its extension.
        /// </summary>
        public override string AppSplashPath
        {
            get
            {
                return "Images/3PLAY_AppSplashScreen.bmp";
            }
        }
        // Adding "BrandingPath" to the ProductConfig abstract class
        public override string BrandingPath
        {
            get
            {
                return "Images/3PLAY_Horizontal.PNG";
            }
        }
        #endregion ProductConfig Overrides
    }

    #endregion 3P1 Product Configuration
}
