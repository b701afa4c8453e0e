/*
 * Describes the TC1 product to the admin UI as a ProductConfig in which each override returns a
 * constant: identity strings and product type, which optional panels and media features are on,
 * which video formats are offered, the smallest allowed screen, and the launcher script and image
 * paths. No state is kept, so each answer is the same on every call, and changing a capability
 * means editing the returned literal.
 */
using System.Windows.Forms;

using FrameWork.Win32Utilities.CLR.Graphics;

namespace Framework.UI.Admin
{
    internal class TC1Config : ProductConfig
    {
        override public string Name { get { return "TC1"; } }
        override public FrameWork.Versions.Base.CLR.ProductType ProductType { get { return FrameWork.Versions.Base.CLR.ProductType.ProductType_TC1; } }
        override public string VerboseName { get { return "TC1"; } }
        override public string GenericName { get { return "TC1"; } }

        override public bool UsesTimecodePanel { get { return true; } }
        override public bool UsesExportMedia { get { return true; } }
        override public bool UsesImportMedia { get { return true; } }
        override public bool UsesSocialMedia { get { return true; } }

        // TC1 requires latest session type (number hasn't been updated)
        override public bool RequiresLatestSessionType { get { return true; } }

        // enable creator so it'll be available for selection
        override public bool UsesAnimationStoreCreator { get { return true; } }

        /// <summary>
        /// Both 4K rates and every listed HD rate are enabled. Progressive SD and NTSC-J are the
        /// only formats returned as false.
        /// </summary>
        override public bool Supports4kp60 { get { return true; } }
        override public bool Supports4kp30 { get { return true; } }
        override public bool Supports1080_60p { get { return true; } }
        override public bool Supports1080_30p { get { return true; } }
        override public bool Supports1080_24p { get { return true; } }
        override public bool Supports720_30p { get { return true; } }
        override public bool Supports720_24p { get { return true; } }
        override public bool SupportsProgressiveSd { get { return false; } }
        override public bool SupportsInterlacedSd { get { return true; } }
        override public bool SupportsNtscJ { get { return false; } }

        override public string ProductID { get { return "??"; } }
        override public string UpdateVersion { get { return "??"; } }
        override public string UpdateLevel { get { return "??"; } }

        /// <summary>
        /// The minimum screen is a full 1920x1080, larger than the 1600x1050 returned by the 3Play,
        /// VMC1, MDS and TalkShow configs.
        /// </summary>
        override public int MinimumResX { get { return 1920; } }
        override public int MinimumResY { get { return 1080; } }

        override public bool SupportsKvm { get { return true; } }

        /// <summary>
        /// The launcher script and both images are given as relative paths, and the images are the
        /// generic splash and logo files.
        /// </summary>
        override public string LauncherScriptPath { get { return "TC1.xml"; } }

        override public string AppSplashPath { get { return "Images/GenericAppSplashScreen.bmp"; } }
        override public string BrandingPath { get { return "Images/GenericZennoNiaLogo.PNG"; } }

    }
}
