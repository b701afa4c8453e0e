// Stand-in for the engine's title renderer bridge (Processing.Text.CLR.PageEditor): a title page's
// data section (<data> with <line> and <image> elements) is read from and written to XML files;
// fonts are the installed GDI families; nothing is rendered, so images are blank.
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace Processing.Text.CLR
{
    public static class PageEditor
    {
        public static Dictionary<string, MappedFont> BuildGdiFontMap()
        {
            var map = new Dictionary<string, MappedFont>();
            using (var fonts = new InstalledFontCollection())
                foreach (var family in fonts.Families)
                    map[family.Name] = new MappedFont { GDIName = family.Name };
            return map;
        }

        /// <summary>The data section of a page file, or of the page an lnkxml names; null if there is none.</summary>
        public static string GetXMLDataSection(string path)
        {
            XElement data = LoadData(path);
            return data == null ? null : data.ToString();
        }

        public static bool MakeLnkXml(string srcCgPath, string destLnkXmlPath)
        {
            try
            {
                var lnkxml = new XElement("lnkxml", new XAttribute("filename", srcCgPath));
                XElement data = LoadData(srcCgPath);
                if (data != null)
                    lnkxml.Add(data);
                lnkxml.Save(destLnkXmlPath);
                return true;
            }
            catch { return false; }
        }

        /// <summary>Writes the page, with the values an lnkxml holds, as a page file of its own.</summary>
        public static bool Export(string pathToFile, string destFilename, string thumbsDir)
        {
            try
            {
                XElement data = LoadData(pathToFile);
                if (data == null)
                    return false;
                new XElement("page", data).Save(destFilename);
                return true;
            }
            catch { return false; }
        }

        /// <summary>The page's icon is a rendering; nothing is rendered here.</summary>
        public static void UpdateIcon(string pathToFile) { }

        public static BitmapSource RenderLnkXml(string lnkXml, int xres, int yres)
        {
            return Blank(xres, yres);
        }

        public static bool RenderPng(string lnkXml, string filename, int xres, int yres)
        {
            try
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(Blank(xres, yres)));
                using (var stream = File.Create(filename))
                    encoder.Save(stream);
                return true;
            }
            catch { return false; }
        }

        /// <summary>One image for each group of the page's last preset.</summary>
        public static ImageSource[] RenderLnkXmlLayers(string lnkXml, int xres, int yres)
        {
            XElement data = XElement.Parse(lnkXml).Element("data");
            XElement preset = data == null || data.Element("presets") == null ? null : data.Element("presets").Elements("preset").LastOrDefault();
            if (preset == null)
                return new ImageSource[0];
            return preset.Elements("group").Select(g => (ImageSource)Blank(xres, yres)).ToArray();
        }

        internal static BitmapSource Blank(int xres, int yres)
        {
            var bitmap = BitmapSource.Create(Math.Max(1, xres), Math.Max(1, yres), 96, 96, PixelFormats.Bgra32, null,
                new byte[Math.Max(1, xres) * Math.Max(1, yres) * 4], Math.Max(1, xres) * 4);
            bitmap.Freeze();
            return bitmap;
        }

        /// <summary>An lnkxml's own data, else the data of the page it names; a page's root or first &lt;data&gt;.</summary>
        internal static XElement LoadData(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            XElement root;
            try { root = XElement.Load(path); }
            catch { return null; }
            if (root.Name == "lnkxml")
            {
                XElement own = root.Element("data");
                if (own != null)
                    return own;
                string page = (string)root.Attribute("filename");
                return page != null && !string.Equals(Path.GetFullPath(page), Path.GetFullPath(path), StringComparison.OrdinalIgnoreCase) ? LoadData(page) : null;
            }
            return root.Name == "data" ? root : root.Descendants("data").FirstOrDefault();
        }
    }
}
