/*
 * Builds file-system locations for a product: its install folder under Program Files,
 * configuration folders under per-user and machine-wide application data and the working
 * directory, and shared media and effects folders. Each per-product path is built around the
 * folder name that GetApplicationName picks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using System.Security;
using System.IO;

namespace FrameWork.Versions.Base.CLR
{
    public class ProductPaths
    {
        public static string GetApplicationPath(ProductCategory productCategory)
        {
            // Plain concatenation after Combine, so the product name lands directly under the
            // "ZennoNia" folder.
            return (Path.Combine(Environment.GetEnvironmentVariable("ProgramFiles"), "ZennoNia\\") + ProductPaths.GetApplicationName(productCategory));
        }

        public static string GetApplicationName(ProductCategory productCategory)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));
            string text = "";
            // This check runs before the attribute lookup: when the entry assembly's folder path
            // contains "VMC1" and the category matches, that name wins over any description.
            if (directoryInfo.FullName.Contains("VMC1") && productCategory == ProductCategory.Wirecast)
            {
                return "VMC1";
            }
            // Looks the enum member up by its name; a numeric value with no named member gives an
            // empty array, so the name fallback below applies.
            MemberInfo[] member = typeof(ProductCategory).GetMember(productCategory.ToString());
            if ((member != null) && (member.Length > 0))
            {
                object[] customAttributes = member[0].GetCustomAttributes(typeof(Desc_Attr), false);
                if ((customAttributes != null) && (customAttributes.Length > 0))
                {
                    text = ((Desc_Attr)customAttributes[0]).Text;
                }
            }
            // A missing attribute or an empty Text falls back to the member's own identifier.
            if (string.IsNullOrEmpty(text))
            {
                text = productCategory.ToString();
            }
            return text;
        }

        public static string GetConfigurationPath(ProductCategory productCategory)
        {
            return (Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZennoNia\\") + ProductPaths.GetApplicationName(productCategory) + "\\" + "Configuration");
        }

        /// <summary>
        /// The list holds three entries, in order: per-user, then machine-wide, then the current
        /// directory's Configuration folder.
        /// </summary>
        public static IEnumerable<string> GetConfigurationPaths(ProductCategory productCategory)
        {
            List<string> list = new List<string> {
                (Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ZennoNia\\") + ProductPaths.GetApplicationName(productCategory) + "\\") + "Configuration",
                (Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZennoNia\\") + ProductPaths.GetApplicationName(productCategory) + "\\") + "Configuration",
                Path.Combine(Directory.GetCurrentDirectory(), "Configuration")
            };
            return list;
        }

        public static string GetCoreMediaPath()
        {
            // Unlike the configuration paths, the media and effects folders take no product name.
            return (Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZennoNia\\") + "Media");
        }

        public static string GetCoreEffectsPath()
        {
            return (Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZennoNia\\") + "Effects");
        }
    }
}
