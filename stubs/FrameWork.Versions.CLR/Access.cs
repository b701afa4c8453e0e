// Stand-in for the engine's settings store (FrameWork.Versions.CLR.Access): settings are read from
// FrameWork.Versions.CLR.settings.xml beside this assembly, where a path such as
// "/product/name" names the element <product><name> under the root; a missing one reads as "".
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace FrameWork.Versions.CLR
{
    public static class Access
    {
        public const string SettingsFileName = "FrameWork.Versions.CLR.settings.xml";

        private static readonly Lazy<XElement> m_Settings = new Lazy<XElement>(() =>
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(Access).Assembly.Location), SettingsFileName);
            return File.Exists(file) ? XElement.Load(file) : new XElement("settings");
        });

        public static string Setting(string path)
        {
            XElement element = m_Settings.Value;
            foreach (string name in (path ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                element = element.Elements(name).FirstOrDefault();
                if (element == null)
                {
                    return "";
                }
            }
            return element == m_Settings.Value ? "" : element.Value.Trim();
        }

        public static string ProductName()
        {
            return Setting("/product/name");
        }

        /// <summary>
        /// "/product/type" holds the model number, as ProductType's descriptions give it.
        /// </summary>
        public static Base.CLR.ProductType ProductType()
        {
            return Base.CLR.Registration.ParseProductType(Setting("/product/type"));
        }
    }
}

namespace FrameWork.Versions.CLR.Client.Primitives { }
