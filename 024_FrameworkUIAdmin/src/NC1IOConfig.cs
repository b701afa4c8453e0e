/*
 * Product description whose reported Name depends on the machine: a registry value switches it
 * between two names, while every other override is a constant.
 * ProductConfigRetriever.GenerateProductConfigs creates it, and GetProductConfig(string) reads
 * Name on each candidate, so every lookup by name triggers this registry read.
 */
using System;
using System.Windows;

using FrameWork.Versions.Base.CLR;

namespace Framework.UI.Admin
{
    #region NC1IO Product Configuration

    internal class NC1IOConfig : ProductConfig
    {
        #region ProductConfig Overrides
        /// <summary>
        /// The registry is queried on each access and never cached, so the result follows the
        /// current registry value. Where IsMatrox is true, a lookup by the shorter name finds
        /// nothing for this config, because GetProductConfig(string) compares against the value
        /// returned here.
        /// </summary>
        public override string Name
        {
            get
            {
                if(IsMatrox)
                {
                    return "NC1IOSDI";
                }
                else 
                {
                    return "NC1IO";
                }
            }
        }

        /// <summary>
        /// Unlike Name this is fixed, so GetProductConfig(ProductType) finds this config on either
        /// kind of machine.
        /// </summary>
        public override ProductType ProductType
        {
            get
            {
                return ProductType.eNC1IO;
            }
        }

        public override string VerboseName
        {
            get
            {
                return "NDI ZennoNia NC1 IO";
            }
        }

        public override string GenericName
        {
            get
            {
                return "ZennoNia NC1 IO";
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
        /// True, as in NC1IOIPConfig, NDIRecConfig, NDIXD400Config and ThreePlay3P1; HLC100Config
        /// returns false.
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
        /// Same format set as HLC100Config and NC1IOIPConfig: 1080 and 720 progressive at the
        /// listed rates plus interlaced SD, without 4K, progressive SD or NTSC-J.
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
        /// With MinimumResY this gives a 1600 by 1050 minimum.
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
        /// True here, while HLC100Config, NC1IOIPConfig, NDIRecConfig, NDIXD400Config and
        /// ThreePlay3P1 return false.
        /// </summary>
        public override bool SupportsKvm
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The same launcher file name is used for both Name variants.
        /// </summary>
        public override string LauncherScriptPath
        {
            get
            {
                return "NC1IO.xml";
            }
        }
        /// <summary>
        /// Empty, whereas HLC100Config and ThreePlay3P1 return image paths.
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

        #region Private
        /// <summary>
        /// True only when the hardware_type value under HKLM\SOFTWARE\ZennoNia\Version is exactly
        /// "Matrox", with a case-sensitive match. A missing key or value, or any exception, gives
        /// false.
        /// </summary>
        private bool IsMatrox
        {
            get
            {
                try
                {
                    // Opened read-only because the writable argument is false, and the using block
                    // releases the key handle on every return path.
                    using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ZennoNia\Version", false))
                    {
                        if (key != null)
                        {
                            Object hardware_type = key.GetValue("hardware_type");
                            if (hardware_type != null)
                            {
                                // ToString lets a non-string registry value still be compared; a
                                // DWORD value, for example, becomes its decimal text and cannot
                                // match the expected word.
                                string hardwareType = hardware_type.ToString();
                                return (hardwareType == "Matrox");
                            }
                        }
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }
        }
        #endregion Private
    }

    #endregion NC1IO Product Configuration
}
