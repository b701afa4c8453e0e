/*
 * Defines the per-product settings contract and the static registry that picks the active product.
 * ProductConfigRetriever builds a fresh list of concrete configs, selects one by Name or
 * ProductType and remembers it in a static field. ProductName and the parameterless
 * GetProductConfig read that remembered choice, so one of the keyed overloads has to run first.
 * ProductConfig declares the abstract settings each product answers, plus virtual session hooks
 * whose defaults do nothing and report success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;


namespace Framework.UI.Admin
{
    using FrameWork.Versions.Base.CLR;

    #region ProductNameRetriever

    /// <summary>
    /// All members are static; the selected config lives in one static field shared by every caller
    /// in the process.
    /// </summary>
    public class ProductConfigRetriever
    {
        static ProductConfigRetriever()
        {
        }

        /// <summary>
        /// Before any config has been selected, the name is guessed from the folder of the entry
        /// executable. If that folder path contains "VMC1", the name is "VMC1"; otherwise it is
        /// "IxteZo".
        /// </summary>
        public static string ProductName
        {
            get
            {
                // Falls back to the executable path only while no config is selected, which
                // includes the state after a failed lookup, because that lookup resets the field
                // to null.
                if (m_ProductConfig == null)
                {
                    // Determine product name based on what the main .exe is
                    var execpath = Assembly.GetEntryAssembly().Location;
                    var dirname = System.IO.Path.GetDirectoryName(execpath);
                    var di = new DirectoryInfo(dirname);

                    // String.Contains is ordinal and case-sensitive, so a folder name in a
                    // different case does not match.
                    if (di.FullName.Contains("VMC1"))
                    {
                        return "VMC1";
                    }
                    else
                    {
                        return "IxteZo";
                    }
                }
                else
                {
                    // Returns GenericName, not Name, so this display value can differ from the key
                    // GetProductConfig(string) accepts.
                    return m_ProductConfig.GenericName;
                }
            }
        }

        public static ProductConfig GetProductConfig(string productName)
        {
            // New instances are built on each call, so configs returned by separate calls are
            // different objects.
            List<ProductConfig> productConfigs = GenerateProductConfigs();

            // Cleared first, so a name with no match leaves the selection null instead of keeping
            // the earlier product.
            m_ProductConfig = null;

            foreach (var productConfig in productConfigs)
            {
                // The loop doesn't stop at a match: if two configs returned the same Name, the one
                // later in GenerateProductConfigs would be kept. The comparison is exact and
                // case-sensitive.
                if (productConfig.Name == productName)
                {
                    m_ProductConfig = productConfig;
                }
            }
            return m_ProductConfig;
        }

        public static ProductConfig GetProductConfig(ProductType productType)
        {
            List<ProductConfig> productConfigs = GenerateProductConfigs();

            m_ProductConfig = null;

            foreach (var productConfig in productConfigs)
            {
                // Same selection rule as the name overload, keyed on ProductType: the field is
                // cleared to null first, and the last match in list order wins.
                if (productConfig.ProductType == productType)
                {
                    m_ProductConfig = productConfig;
                }
            }
            return m_ProductConfig;
        }

        /// <summary>
        /// Returns whatever the last keyed GetProductConfig call stored, or null before any such
        /// call or after one that matched nothing.
        /// </summary>
        public static ProductConfig GetProductConfig()
        {
            return m_ProductConfig;
        }

        /// <summary>
        /// The order of this list decides which config wins when two share a Name or ProductType.
        /// </summary>
        public static List<ProductConfig> GenerateProductConfigs()
        {
            List<ProductConfig> productConfigs = new List<ProductConfig>();
            productConfigs.Add(new HLC100Config());// Lorvolin AV-HLC100
            productConfigs.Add(new TC1Config());
            productConfigs.Add(new VMC1Config());
            productConfigs.Add(new XD40HdmiConfig());
            productConfigs.Add(new XDMiniSdiConfig());
            productConfigs.Add(new XD410Config());
            productConfigs.Add(new XD460Config());
            productConfigs.Add(new XD860Config());
            productConfigs.Add(new XD8000Config());
            productConfigs.Add(new VSE2Config());
            productConfigs.Add(new VS100Config());
            productConfigs.Add(new NDIXD400Config());
            productConfigs.Add(new NDIRecConfig());
            productConfigs.Add(new VMC1InConfig());
            productConfigs.Add(new VMC1OutConfig());
            productConfigs.Add(new NC1IOConfig());
            productConfigs.Add(new NC1IOIPConfig());
            productConfigs.Add(new VS4000Config());
            productConfigs.Add(new Mds1Config());
            productConfigs.Add(new ThreePlay440Config());
            productConfigs.Add(new ThreePlay3P1());
            productConfigs.Add(new ThreePlay440HDMIConfig());
            productConfigs.Add(new ThreePlay830Config());

            return productConfigs;
        }

        /// <summary>
        /// Shared selection state; only the two keyed GetProductConfig overloads write it.
        /// </summary>
        private static ProductConfig m_ProductConfig = null;
    }

    #endregion ProductNameRetriever


    #region ProductConfig

    public abstract partial class ProductConfig
    {
        public abstract string Name
        {
            get;
        }

        public abstract ProductType ProductType
        {
            get;
        }

        public abstract string VerboseName
        {
            get;
        }

        public abstract string GenericName
        {
            get;
        }

        public abstract bool UsesTimecodePanel
        {
            get;
        }

        public abstract bool UsesExportMedia
        {
            get;
        }

        public abstract bool UsesImportMedia
        {
            get;
        }

        public abstract bool UsesSocialMedia
        {
            get;
        }

        public abstract bool RequiresLatestSessionType
        {
            get;
        }

        public abstract bool UsesAnimationStoreCreator
        {
            get;
        }

        public abstract bool Supports4kp60
        {
            get;
        }

        public abstract bool Supports4kp30
        {
            get;
        }

        public abstract bool Supports1080_60p
        {
            get;
        }

        public abstract bool Supports1080_30p
        {
            get;
        }

        public abstract bool Supports1080_24p
        {
            get;
        }

        public abstract bool Supports720_30p
        {
            get;
        }

        public abstract bool Supports720_24p
        {
            get;
        }

        public abstract bool SupportsProgressiveSd
        {
            get;
        }

        public abstract bool SupportsInterlacedSd
        {
            get;
        }

        public abstract bool SupportsNtscJ
        {
            get;
        }

        public abstract string ProductID
        {
            get;
        }

        public abstract string UpdateVersion
        {
            get;
        }

        public abstract string UpdateLevel
        {
            get;
        }

        public abstract int MinimumResX
        {
            get;
        }

        public abstract int MinimumResY
        {
            get;
        }

        public abstract bool SupportsKvm
        {
            get;
        }

        public abstract string LauncherScriptPath
        {
            get;
        }

        /// <summary>
        /// The default leaves the launcher script unchanged and returns false.
        /// </summary>
        public virtual bool CustomizeLauncherScript(string launcherPath, string sessionPath, string sessionName)
        {
            return false;
        }

        public virtual bool IsSessionNameUnique(string sessionPath, string sessionName)
        {
            // Built by plain string concatenation, so sessionPath must already end with a
            // separator: D:\Sessions\ plus Game1 checks D:\Sessions\Game1\, but without the
            // trailing slash it checks D:\SessionsGame1\. An existing folder means the name is
            // taken.
            return ! Directory.Exists(sessionPath + sessionName + "\\");
        }

        public virtual bool CreateNewSession(string sessionPath, string sessionName)
        {
            // The default creates nothing and reports success.
            return true;
        }

        public virtual List<string> GetDiskSpanningPaths(String sessionPath, String sessionName)
        {
            // The default returns a new empty list on each call, meaning no spanned paths.
            return new List<string>();
        }

        public virtual bool AreAllSpannedDisksMounted(String sessionPath, String sessionName)
        {
            // The default reports the spanning check as satisfied.
            return true;
        }

        public virtual bool CanUseMultidrive()
        {
            return true;
        }


        public abstract string AppSplashPath
        {
            get;
        }


        public string AppSplashPathForThisCulture
        {
            get
            {
                // Append culture to appSplashPath
                return Path.Combine(
                    Path.GetDirectoryName(this.AppSplashPath),
                    Path.GetFileNameWithoutExtension(this.AppSplashPath)) +
                    "." +
                    Thread.CurrentThread.CurrentUICulture.Name +
                    Path.GetExtension(this.AppSplashPath);
            }
        }

        // Adding "BrandingPath" to ProductConfig abstract class 
        public abstract string BrandingPath
        {
            get;
        }
    }
    #endregion ProductConfig
}
