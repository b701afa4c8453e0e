/*
 * Holds two ProductConfig subclasses, for the MDS1 and VMC1OUT products, each answering every
 * override with a constant and holding no state. Their settings are nearly identical: the timecode
 * panel and media features are off, there is no 4K, every listed 1080 and 720 rate is on,
 * progressive SD and NTSC-J are off, the minimum screen is 1600x1050 and both image paths are
 * empty. They differ in identity and product ID, in interlaced SD, and in the launcher script;
 * only VMC1OUT offers interlaced SD and names a launcher script.
 */
using System;
using System.Windows.Forms;

namespace Framework.UI.Admin
{
    /// <summary>
    /// The MDS1 config: every SD format is off and no launcher script is given.
    /// </summary>
    internal class Mds1Config : ProductConfig
    {
        override public string Name { get { return "MDS"; } }
        override public FrameWork.Versions.Base.CLR.ProductType ProductType { get { return FrameWork.Versions.Base.CLR.ProductType.ProductType_MDS1; } }
        override public string VerboseName { get { return "MDS1"; } }
        override public string GenericName { get { return "MDS"; } }

        override public bool UsesTimecodePanel { get { return false; } }
        override public bool UsesExportMedia { get { return false; } }
        override public bool UsesImportMedia { get { return false; } }
        override public bool UsesSocialMedia { get { return false; } }

        override public bool RequiresLatestSessionType { get { return false; } }

        override public bool UsesAnimationStoreCreator { get { return false; } }

        override public bool Supports4kp60 { get { return false; } }
        override public bool Supports4kp30 { get { return false; } }
        override public bool Supports1080_60p { get { return true; } }
        override public bool Supports1080_30p { get { return true; } }
        override public bool Supports1080_24p { get { return true; } }
        override public bool Supports720_30p { get { return true; } }
        override public bool Supports720_24p { get { return true; } }
        override public bool SupportsProgressiveSd { get { return false; } }
        /// <summary>
        /// Interlaced SD is off here, the one format setting in which this class differs from
        /// VMC1OutConfig.
        /// </summary>
        override public bool SupportsInterlacedSd { get { return false; } }
        override public bool SupportsNtscJ { get { return false; } }

        override public string ProductID { get { return "80"; } }
        override public string UpdateVersion { get { return "??"; } }
        override public string UpdateLevel { get { return "??"; } }

        override public int MinimumResX { get { return 1600; } }
        override public int MinimumResY { get { return 1050; } }

        override public bool SupportsKvm { get { return false; } }

        /// <summary>
        /// No launcher script or images: all three paths are empty.
        /// </summary>
        override public string LauncherScriptPath { get { return String.Empty; } }

        override public string AppSplashPath { get { return String.Empty; } }
        override public string BrandingPath { get { return String.Empty; } }

    }

    /// <summary>
    /// The VMC1OUT config, with the same capabilities as Mds1Config apart from interlaced SD and
    /// the launcher script.
    /// </summary>
    internal class VMC1OutConfig : ProductConfig
    {
        override public string Name { get { return "VMC1OUT"; } }
        override public FrameWork.Versions.Base.CLR.ProductType ProductType { get { return FrameWork.Versions.Base.CLR.ProductType.ProductType_VMC1OUT; } }
        override public string VerboseName { get { return "VMC1OUT"; } }
        override public string GenericName { get { return "VMC1OUT"; } }

        override public bool UsesTimecodePanel { get { return false; } }
        override public bool UsesExportMedia { get { return false; } }
        override public bool UsesImportMedia { get { return false; } }
        override public bool UsesSocialMedia { get { return false; } }

        override public bool RequiresLatestSessionType { get { return false; } }

        override public bool UsesAnimationStoreCreator { get { return false; } }

        override public bool Supports4kp60 { get { return false; } }
        override public bool Supports4kp30 { get { return false; } }
        override public bool Supports1080_60p { get { return true; } }
        override public bool Supports1080_30p { get { return true; } }
        override public bool Supports1080_24p { get { return true; } }
        override public bool Supports720_30p { get { return true; } }
        override public bool Supports720_24p { get { return true; } }
        override public bool SupportsProgressiveSd { get { return false; } }
        override public bool SupportsInterlacedSd { get { return true; } }
        override public bool SupportsNtscJ { get { return false; } }

        override public string ProductID { get { return "78"; } }
        override public string UpdateVersion { get { return "??"; } }
        override public string UpdateLevel { get { return "??"; } }

        override public int MinimumResX { get { return 1600; } }
        override public int MinimumResY { get { return 1050; } }

        override public bool SupportsKvm { get { return false; } }

        /// <summary>
        /// Unlike Mds1Config, this config names a launcher script, while the splash and branding
        /// images stay empty.
        /// </summary>
        override public string LauncherScriptPath { get { return "VMC1 OUT.xml"; } }

        override public string AppSplashPath { get { return string.Empty; } }
        override public string BrandingPath { get { return string.Empty; } }

    }
}
