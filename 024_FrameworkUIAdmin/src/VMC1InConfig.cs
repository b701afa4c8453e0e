/*
 * Describes the VMC1IN product to the admin UI as a ProductConfig whose members all return
 * constants and keep no state. The timecode panel and the media import, export and social features
 * are all switched off. The listed 1080 and 720 rates plus interlaced SD are offered, with no 4K,
 * and the minimum screen is 1600x1050.
 */
using System;
using System.Windows.Forms;

namespace Framework.UI.Admin
{
    internal class VMC1InConfig : ProductConfig
    {
        override public string Name { get { return "VMC1IN"; } }
        override public FrameWork.Versions.Base.CLR.ProductType ProductType { get { return FrameWork.Versions.Base.CLR.ProductType.ProductType_VMC1IN; } }
        override public string VerboseName { get { return "VMC1IN"; } }
        override public string GenericName { get { return "VMC1IN"; } }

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

        /// <summary>
        /// Only the product ID is numeric here; the update version and level return "??".
        /// </summary>
        override public string ProductID { get { return "77"; } }
        override public string UpdateVersion { get { return "??"; } }
        override public string UpdateLevel { get { return "??"; } }

        override public int MinimumResX { get { return 1600; } }
        override public int MinimumResY { get { return 1050; } }

        override public bool SupportsKvm { get { return false; } }

        /// <summary>
        /// The launcher script, splash and branding paths are String.Empty rather than null, so
        /// callers receive an empty path for each.
        /// </summary>
        override public string LauncherScriptPath { get { return String.Empty; } }

        override public string AppSplashPath { get { return String.Empty; } }
        override public string BrandingPath { get { return String.Empty; } }

    }
}
