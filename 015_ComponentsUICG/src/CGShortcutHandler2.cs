using System;
using System.Linq;
using System.Xml.Linq;

using Components.UI.Shortcuts;
using Framework.UI;
using Processing.Text.CLR;

namespace Components.UI.CG
{
    /// <summary>
    /// Applies the remote title shortcuts (title_set_line_property, title_set_image_property,
    /// title_save_png, title_begin_edit, title_end_edit) to a title file on disk: the values are
    /// written into the file's data section, as a frame buffer writes them into its preset.
    /// </summary>
    public class CGShortcutHandler2
    {
        /// <summary>The first line's text after a Text edit of that line, else empty.</summary>
        public string NewAlias { get; private set; }

        public CGShortcutHandler2()
        {
            NewAlias = string.Empty;
        }

        /// <summary>True when the title was changed or its edit ended, so its owner refreshes it.</summary>
        public bool DoShortcut(ShortcutEventArgs e, string clipPath)
        {
            NewAlias = string.Empty;
            if (e == null || string.IsNullOrEmpty(e.ShortcutName) || string.IsNullOrEmpty(clipPath))
                return false;

            string cmd = e.ShortcutName.ToLower();
            if (cmd.Contains("_title_begin_edit"))
                return false;
            if (cmd.Contains("_title_end_edit"))
                return true;

            XElement root;
            try { root = XElement.Load(clipPath); }
            catch { return false; }

            // An lnkxml without values of its own takes a copy of its page's data section.
            XElement data = root.Name == "data" ? root : root.Element("data") ?? root.Descendants("data").FirstOrDefault();
            if (data == null && root.Name == "lnkxml")
            {
                data = PageUtilities.GetXMLData(clipPath);
                if (data != null)
                    root.Add(data);
            }
            if (data == null)
                return false;

            string property = StringValue(e, "property");
            string body = StringValue(e, "value");
            string tag = StringValue(e, "tag");

            if (cmd.Contains("_title_save_png"))
            {
                string destination = StringValue(e, "destination");
                if (string.IsNullOrEmpty(destination))
                    return false;
                var doc = new XElement("lnkxml", new XAttribute("filename", clipPath), new XElement(data));
                PageEditor.RenderPng(doc.ToString(), destination, 1920, 1080);
                return false;
            }

            if (cmd.Contains("_title_set_line_property"))
            {
                XElement line = Chosen(data, "line", tag, IntValue(e, "line_number"));
                if (line == null || !SetLineProperty(line, property, body))
                    return false;
                if (string.Compare(property, "text", true) == 0 && line == data.Elements("line").First())
                    NewAlias = body;
            }
            else if (cmd.Contains("_title_set_image_property"))
            {
                XElement image = Chosen(data, "image", tag, IntValue(e, "image_number"));
                if (image == null || !SetImageProperty(image, property, body))
                    return false;
            }
            else
                return false;

            try { root.Save(clipPath); }
            catch { return false; }
            return true;
        }

        private static string StringValue(ShortcutEventArgs e, string key)
        {
            return e.HasValue(key) ? e.GetValue(key) as string ?? string.Empty : string.Empty;
        }

        private static int IntValue(ShortcutEventArgs e, string key)
        {
            return e.HasValue(key) && e.GetValue(key) is int ? (int)e.GetValue(key) : -1;
        }

        // The element carrying the tag, else the one at the number.
        private static XElement Chosen(XElement data, string name, string tag, int number)
        {
            var all = data.Elements(name).ToList();
            XElement tagged = string.IsNullOrEmpty(tag) ? null : all.FirstOrDefault(x => (string)x.Attribute("tag") == tag);
            if (tagged != null)
                return tagged;
            return number > -1 && number < all.Count ? all[number] : null;
        }

        private static bool SetLineProperty(XElement line, string property, string body)
        {
            double number;
            switch (property.ToLower())
            {
                case "text": line.SetAttributeValue("text", body); return true;
                case "fontfamily": line.SetAttributeValue("font_family", body); return true;
                case "fontweight": line.SetAttributeValue("bold", string.Compare(body, "bold", true) == 0); return true;
                case "fontstyle": line.SetAttributeValue("italic", string.Compare(body, "italic", true) == 0); return true;
                case "fontunderline": line.SetAttributeValue("underline", string.Compare(body, "true", true) == 0); return true;
                case "allcaps": line.SetAttributeValue("all_caps", string.Compare(body, "true", true) == 0); return true;
                case "fontsize":
                case "width":
                case "leading":
                    if (!FixedConvert.ToDoubleTry(body, out number))
                        return false;
                    line.SetAttributeValue(property.ToLower() == "fontsize" ? "font_size" : property.ToLower(), number);
                    return true;
                case "xoffset":
                case "yoffset":
                    // Offsets are nudges: the value is added to the line's offset.
                    if (!FixedConvert.ToDoubleTry(body, out number))
                        return false;
                    double previous;
                    if (line.Attribute(property.ToLower()) == null || !FixedConvert.ToDoubleTry(line.Attribute(property.ToLower()).Value, out previous))
                        previous = 0.0;
                    line.SetAttributeValue(property.ToLower(), previous + number);
                    return true;
            }
            return false;
        }

        private static bool SetImageProperty(XElement image, string property, string body)
        {
            switch (property.ToLower())
            {
                case "fillfilename": image.SetAttributeValue("filename", body); return true;
                case "imagestretch":
                    string mode = string.Compare(body, "fill", true) == 0 ? "stretch" : string.Compare(body, "uniform", true) == 0 ? "fit"
                        : string.Compare(body, "uniformtofill", true) == 0 ? "crop" : null;
                    if (mode == null)
                        return false;
                    image.SetAttributeValue("fill_mode", mode);
                    return true;
                case "isclickable": image.SetAttributeValue("clickable", string.Compare(body, "true", true) == 0); return true;
            }
            return false;
        }
    }
}
