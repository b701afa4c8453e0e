// Stand-in for the engine's title renderer bridge (Processing.Text.CLR.Preview, TextLine, Image):
// the page's lines and images are read from its <data> section, values are applied from a data
// XML, and a redraw gives a blank image of the preview's size.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace Processing.Text.CLR
{
    public class Preview
    {
        private readonly int m_width, m_height;
        private string m_filename;
        private readonly Dictionary<string, bool> m_groups = new Dictionary<string, bool>();

        public Preview(int width, int height)
        {
            m_width = width;
            m_height = height;
            Lines = new List<TextLine>();
            Images = new List<Image>();
        }

        public List<TextLine> Lines { get; private set; }
        public List<Image> Images { get; private set; }
        public ImageSource ImageSource { get; private set; }

        /// <summary>Setting it loads the page's lines and images; an empty name clears them.</summary>
        public string Filename
        {
            get { return m_filename; }
            set
            {
                m_filename = value;
                Lines = new List<TextLine>();
                Images = new List<Image>();
                XElement data = PageEditor.LoadData(value);
                if (data == null)
                    return;
                int index = 0;
                foreach (XElement line in data.Elements("line"))
                    Lines.Add(new TextLine(index++, line));
                index = 0;
                foreach (XElement image in data.Elements("image"))
                    Images.Add(new Image(index++, image));
            }
        }

        /// <summary>Applies a data section's values to the loaded lines and images, in order.</summary>
        public void ApplyXml(string xml)
        {
            XElement data = XElement.Parse(xml);
            if (data.Name != "data")
                data = data.Element("data");
            if (data == null)
                return;
            int i = 0;
            foreach (XElement line in data.Elements("line").Take(Lines.Count))
                Lines[i++].Apply(line);
            i = 0;
            foreach (XElement image in data.Elements("image").Take(Images.Count))
                Images[i++].Apply(image);
        }

        public void UpdateGroup(string name, bool value)
        {
            m_groups[name] = value;
        }

        public void Redraw()
        {
            ImageSource = PageEditor.Blank(m_width, m_height);
        }

        internal static Rect ReadRect(XElement e, Rect old)
        {
            return new Rect(Read(e, "x", old.X), Read(e, "y", old.Y), Read(e, "width", old.Width), Read(e, "height", old.Height));
        }

        internal static double Read(XElement e, string name, double old)
        {
            double d;
            return e.Attribute(name) != null && double.TryParse((string)e.Attribute(name), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out d) ? d : old;
        }

        internal static bool Read(XElement e, string name, bool old)
        {
            bool b;
            return e.Attribute(name) != null && bool.TryParse((string)e.Attribute(name), out b) ? b : old;
        }
    }

    public class TextLine
    {
        internal TextLine(int index, XElement line)
        {
            Index = index;
            Enabled = true;
            Text = string.Empty;
            FontFamily = "Arial";
            FontSize = 48;
            Apply(line);
        }

        public int Index { get; private set; }
        public string Text { get; set; }
        public bool Enabled { get; set; }
        public Rect Rect { get; private set; }
        public string FontFamily { get; set; }
        public double FontSize { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
        public bool AllCaps { get; set; }
        public double Leading { get; set; }
        public bool IsParagraph { get; private set; }

        private Rect m_place;
        private double m_xoffset, m_yoffset;

        public void NudgeX(double offset)
        {
            m_xoffset += offset;
            Place();
        }

        public void NudgeY(double offset)
        {
            m_yoffset += offset;
            Place();
        }

        private void Place()
        {
            Rect = new Rect(m_place.X + m_xoffset, m_place.Y + m_yoffset, m_place.Width, m_place.Height);
        }

        internal void Apply(XElement line)
        {
            Text = (string)line.Attribute("text") ?? Text;
            FontFamily = (string)line.Attribute("font_family") ?? FontFamily;
            FontSize = Preview.Read(line, "font_size", FontSize);
            Bold = Preview.Read(line, "bold", Bold);
            Italic = Preview.Read(line, "italic", Italic);
            Underline = Preview.Read(line, "underline", Underline);
            AllCaps = Preview.Read(line, "all_caps", AllCaps);
            Leading = Preview.Read(line, "leading", Leading);
            IsParagraph = Preview.Read(line, "paragraph", IsParagraph);
            Enabled = Preview.Read(line, "enabled", Enabled);
            m_place = Preview.ReadRect(line, m_place);
            m_xoffset = Preview.Read(line, "xoffset", m_xoffset);
            m_yoffset = Preview.Read(line, "yoffset", m_yoffset);
            Place();
        }
    }

    public class Image
    {
        public enum fill_mode
        {
            STRETCH,
            FILL_ONLY,
            SHOW_ALL,
            FILL = STRETCH,
            UNIFORM = SHOW_ALL,
            FILL_MODE_UNIFORM_FILL = STRETCH,
            FILL_MODE_UNIFORM = SHOW_ALL,
            // The words the switcher writes in a title's fill_mode attribute.
            FIT = SHOW_ALL,
            CROP = FILL_ONLY,
        }

        internal Image(int index, XElement image)
        {
            Enabled = true;
            Filename = string.Empty;
            FillMode = fill_mode.FILL_ONLY;
            Apply(image);
        }

        public string Filename { get; set; }
        public fill_mode FillMode { get; set; }
        public bool IsClickable { get; set; }
        public bool Enabled { get; set; }
        public string Tag { get; set; }
        public Rect Rect { get; private set; }

        internal void Apply(XElement image)
        {
            Filename = (string)image.Attribute("filename") ?? Filename;
            Tag = (string)image.Attribute("tag") ?? Tag;
            fill_mode mode;
            if (Enum.TryParse((string)image.Attribute("fill_mode"), true, out mode))
                FillMode = mode;
            IsClickable = Preview.Read(image, "clickable", IsClickable);
            Enabled = Preview.Read(image, "enabled", Enabled);
            Rect = Preview.ReadRect(image, Rect);
        }
    }
}
