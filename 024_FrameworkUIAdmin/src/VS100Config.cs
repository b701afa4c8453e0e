/*
 * Describes the TalkShow VS-100 to the admin UI as a ProductConfig that returns a constant from
 * each override. It turns off the timecode panel and all media import, export and social features,
 * and it requires the latest session type. It offers 1080 and 720 at 30p and 24p, interlaced SD
 * and NTSC-J, but no 4K or 1080_60p. Its launcher script and image paths are relative file names.
 */
using System.Windows.Forms;

using FrameWork.Win32Utilities.CLR.Graphics;


namespace Framework.UI.Admin
{
    internal class VS100Config : ProductConfig
    {
        override public string Name { get { return "VS100"; } }
        override public FrameWork.Versions.Base.CLR.ProductType ProductType { get { return FrameWork.Versions.Base.CLR.ProductType.ProductType_VS100; } }
        override public string VerboseName { get { return "TalkShow VS-100"; } }
        override public string GenericName { get { return "TalkShow"; } }

        override public bool UsesTimecodePanel { get { return false; } }
        override public bool UsesExportMedia { get { return false; } }
        override public bool UsesImportMedia { get { return false; } }
        override public bool UsesSocialMedia { get { return false; } }

        /// <summary>
        /// Requires the latest session type, as TC1 does; the 3Play, VMC1 and MDS configs return
        /// false.
        /// </summary>
        override public bool RequiresLatestSessionType { get { return true; } }
        override public bool UsesAnimationStoreCreator { get { return false; } }

        override public bool Supports4kp60 { get { return false; } }
        override public bool Supports4kp30 { get { return false; } }
        override public bool Supports1080_60p { get { return false; } }
        override public bool Supports1080_30p { get { return true; } }
        override public bool Supports1080_24p { get { return true; } }
        override public bool Supports720_30p { get { return true; } }
        override public bool Supports720_24p { get { return true; } }
        override public bool SupportsProgressiveSd { get { return false; } }
        override public bool SupportsInterlacedSd { get { return true; } }
        override public bool SupportsNtscJ { get { return true; } }

        /// <summary>
        /// The product ID, update version and level are numeric strings here, unlike the "??"
        /// values of TC1 and the VMC1 and MDS configs.
        /// </summary>
        override public string ProductID { get { return "57"; } }
        override public string UpdateVersion { get { return "79"; } }
        override public string UpdateLevel { get { return "1"; } }

        override public int MinimumResX { get { return 1600; } }
        override public int MinimumResY { get { return 1050; } }

        override public bool SupportsKvm { get { return false; } }

        override public string LauncherScriptPath { get { return "TalkShow.xml"; } }

        override public string AppSplashPath { get { return "Images/AppSplashScreen.bmp"; } }
        override public string BrandingPath { get { return "Images/TCxd300_Horizontal2.PNG"; } }

    }
}
