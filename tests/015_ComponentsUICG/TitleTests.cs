using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Components.UI.CG;
using Components.UI.CG.GDI;
using FrameWork.Communication4.CLR;
using Xunit;
using settings = FrameWork.Data.DataLink.settings;

namespace Components.UI.CG.Tests
{
    public class TitleTests
    {
        static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cg" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static string[] Texts(XElement data)
        {
            return data.Elements("line").Select(l => (string)l.Attribute("text")).ToArray();
        }

        [Fact]
        public void TitleTextFieldsAreReadAndWrittenThroughPageUtilities()
        {
            string dir = NewFolder();
            string page = Path.Combine(dir, "Lower Third.cgxml");
            new XElement("page", new XElement("data",
                new XElement("line", new XAttribute("text", "Headline")),
                new XElement("line", new XAttribute("text", "Name")),
                new XElement("image", new XAttribute("filename", "logo.png")))).Save(page);

            Assert.Equal(new[] { "Headline", "Name" }, Texts(PageUtilities.GetXMLData(page)));

            // A preset is an lnkxml that names the page and holds its own copy of the data.
            string preset = Path.Combine(dir, "preset.lnkxml");
            Assert.True(PageUtilities.MakeLnkXml(page, preset));
            XElement lnk = XElement.Load(preset);
            Assert.Equal(page, (string)lnk.Attribute("filename"));
            lnk.Element("data").Elements("line").ElementAt(1).SetAttributeValue("text", "Jane Doe");
            lnk.Save(preset);
            Assert.Equal(new[] { "Headline", "Jane Doe" }, Texts(PageUtilities.GetXMLData(preset)));

            string exported = Path.Combine(dir, "export.cgxml");
            Assert.True(PageUtilities.Export(preset, exported, dir));
            Assert.Equal(new[] { "Headline", "Jane Doe" }, Texts(PageUtilities.GetXMLData(exported)));

            Assert.Null(PageUtilities.GetXMLData(Path.Combine(dir, "missing.cgxml")));
            Assert.False(PageUtilities.Export(Path.Combine(dir, "missing.cgxml"), exported, dir));
        }

        [Fact]
        public void FontHandlerListsInstalledFontsSortedByGdiName()
        {
            var names = FontHandler.Instance.FontCollection().Select(f => f.GDIName).ToList();
            Assert.NotEmpty(names);
            Assert.Equal(names.OrderBy(n => n, StringComparer.Ordinal), names);

            GDIFontHandler handler = GDIFontHandler.GetHandler();
            Assert.Same(FontHandler.Instance.FontCollection()[0], handler.GetMapped(names[0]));
            Assert.Null(handler.GetMapped("").GDIName);
            // The editor clears its font selection when a line's font is not installed.
            Assert.Null(handler.GetMapped("No Such Font " + Guid.NewGuid()));
        }

        class Title : IHasDatalink
        {
            public StateData<settings.Builder> State;
            public string Logo;
            public readonly AutoResetEvent Changed = new AutoResetEvent(false);

            public void OnDataLinkChanged()
            {
                State.Sync();
                var entry = State.GetData().DatabaseList.LastOrDefault(t => t.Key == "Logo");
                Logo = entry == null ? null : entry.Value;
                Changed.Set();
            }
        }

        [Fact]
        public void DataLinkValueReachesTheTitle()
        {
            string value = "logo" + Guid.NewGuid().ToString("N") + ".png";
            Title title = new Title();
            using (title.State = new StateData<settings.Builder>("DataLink.settings", settings.CreateBuilder(), new DataLinkCallback(title)))
            using (var source = new StateData<settings.Builder>("DataLink.settings", settings.CreateBuilder()))
            {
                source.Sync();
                source.GetData().AddDatabase(settings.Types.key_value_type.CreateBuilder().SetKey("Logo").SetValue(value));
                Assert.True(source.ChangedAndSync());
                Assert.True(title.Changed.WaitOne(5000));
                Assert.Equal(value, title.Logo);
            }
        }

        // As a player's title host applies a remote title shortcut to the title clip's file.
        [Fact]
        public void TitleShortcutEditsTheTitleFileAndNamesTheNewAlias()
        {
            string page = Path.Combine(NewFolder(), "title.cgxml");
            new XElement("page", new XElement("data",
                new XElement("line", new XAttribute("text", "Old")), new XElement("line", new XAttribute("text", "Name")))).Save(page);
            var handler = new CGShortcutHandler2();
            var e = new Components.UI.Shortcuts.ShortcutEventArgs("ddr1_title_set_line_property");
            e.SetValue("line_number", 0);
            e.SetValue("property", "Text");
            e.SetValue("value", "Breaking News");

            Assert.True(handler.DoShortcut(e, page));
            Assert.Equal("Breaking News", handler.NewAlias);
            Assert.Equal(new[] { "Breaking News", "Name" }, Texts(PageUtilities.GetXMLData(page)));

            e.SetValue("line_number", 5);
            Assert.False(handler.DoShortcut(e, page));
        }
    }
}
