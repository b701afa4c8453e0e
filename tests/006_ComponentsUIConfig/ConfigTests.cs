using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Config.Config2;
using Xunit;

namespace Components.UI.Config.Tests
{
    public class ConfigTests
    {
        static string NewDirectory()
        {
            string dir = Path.Combine(Path.GetTempPath(), "config_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void SessionIsSavedAndLoadedBackFromDisk()
        {
            string sessions = NewDirectory();
            SessionHandler session = SessionHandler.GetSessionHandler();
            session.InitSessionHandler(sessions, "Show1", "tag1");
            session.SetAttribute("scopes_brightness", "0.5", false);
            session.SetAttribute("Delay", "3", "VideoLatencySetting_0", TCPSave: true);
            session.SetXmlElement(new XElement("datalink_defaults", new XElement("key", "v")), true);

            session.InitSessionHandler(sessions, "Show1", "tag1");

            Assert.True(File.Exists(Path.Combine(sessions, "Show1", "Show1.session")));
            Assert.Equal(Path.Combine(sessions, "Show1") + Path.DirectorySeparatorChar, session.GetDirectory());
            Assert.Equal("0.5", session.GetAttribute("scopes_brightness"));
            Assert.Equal("3", session.GetAttribute("Delay", "VideoLatencySetting_0"));
            Assert.Equal("v", session.GetXmlElement("datalink_defaults").Element("key").Value);
            string error = null;
            session.AddTabElement("ddr1", 2, "", false);
            Assert.Equal(2, session.LoadTabElement("ddr1", ref error, ""));
            Assert.Equal(0, session.LoadTabElement("ddr2", ref error, ""));
            Assert.NotNull(error);
        }

        [Fact]
        public void DamagedSessionStartsEmptyAndSuppressedSavingWritesNothing()
        {
            string sessions = NewDirectory();
            string file = Path.Combine(sessions, "Show2", "Show2.session");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "not xml");
            SessionHandler session = SessionHandler.GetSessionHandler();
            session.InitSessionHandler(sessions, "Show2", "");

            Assert.True(session.SessionIsLoadable());
            Assert.Equal("", session.GetAttribute("scopes_brightness"));

            session.SuppressSaving = true;
            session.SetAttribute("scopes_brightness", "1", true);
            Assert.Equal("not xml", File.ReadAllText(file));
            session.SuppressSaving = false;
            session.SaveSession();
            Assert.Equal("1", XElement.Load(file).Attribute("scopes_brightness").Value);
        }

        [Fact]
        public void UserSettingIsWrittenAndReadBackAndDamagedFileIsReplaced()
        {
            Environment.SetEnvironmentVariable("username", "tester");
            string users = NewDirectory();
            UserHandler user = UserHandler.GetUserHandler();
            user.InitUserHandler(users);
            user.SetAttribute("MediaLocationCount", "2", "file_browser", true);
            user.InitUserHandler(users);
            Assert.Equal("2", user.GetAttribute("MediaLocationCount", "file_browser"));

            File.WriteAllText(users + "tester.TCUser", "<settings />");
            user.InitUserHandler(users);
            Assert.Equal("tester", user.GetAttribute("name"));
            Assert.Equal("", user.GetAttribute("MediaLocationCount", "file_browser"));
        }

        [Fact]
        public void UserFileThatCannotBeReadIsKept()
        {
            Environment.SetEnvironmentVariable("username", "tester");
            string users = NewDirectory();
            UserHandler user = UserHandler.GetUserHandler();
            user.InitUserHandler(users);
            user.SetAttribute("MediaLocationCount", "2", "file_browser", true);

            using (new FileStream(users + "tester.TCUser", FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                user.InitUserHandler(users);

            user.InitUserHandler(users);
            Assert.Equal("2", user.GetAttribute("MediaLocationCount", "file_browser"));
        }

        class Panel : DpSerializer
        {
            public static readonly System.Windows.DependencyProperty ZoomProperty =
                System.Windows.DependencyProperty.Register("Zoom", typeof(double), typeof(Panel), new System.Windows.PropertyMetadata(1.0));

            public Panel(string name) { m_serializationName = name; }
        }

        // Values are read back with en-US numbers (DpSerializer.Initialize), so they are written so too; one never
        // initialized is left unsaved when cleaned up.
        [Fact]
        public void DpSerializerSavesNumbersAsTheyAreReadAndSkipsAnUninitializedObject()
        {
            SessionHandler session = SessionHandler.GetSessionHandler();
            session.InitSessionHandler(NewDirectory(), "Show3", "");
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var panel = new Panel("panel");
                panel.SetValue(Panel.ZoomProperty, 1.5);
                panel.SaveToSession();
                Assert.Equal("1.5", session.GetAttribute("zoom", "panel"));

                new Panel(null).Cleanup();
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // As ClipInfoLoader files a loaded clip (a video as Talent, a still as Means, a title as Title) and tests it
        // against its player's content types, which DDRModel.UpdateContentTypes ORs from the names LowerTabPane gives
        // (DDRs "Clips|Stills|Audio", GFX "Stills|Titles", Sound "Audio"). DDRModel can't load under Mono (its MainDDR
        // field is the DDR view), so the masks are made here as that method makes them.
        [Fact]
        public void ClipOfEachKindPassesItsPlayersContentTypes()
        {
            var ddr = DirectoryProperties.ShortcutType.Clips | DirectoryProperties.ShortcutType.Audio | DirectoryProperties.ShortcutType.Directory;
            var gfx = DirectoryProperties.ShortcutType.Directory | DirectoryProperties.ShortcutType.Titles;
            var sound = DirectoryProperties.ShortcutType.Audio;
            Func<DirectoryProperties.ShortcutType, DirectoryProperties.ShortcutType, bool> valid = (types, cat) => (types & cat) == cat;
            Assert.True(valid(ddr, DirectoryProperties.ShortcutType.Talent) && valid(ddr, DirectoryProperties.ShortcutType.Means) && valid(ddr, DirectoryProperties.ShortcutType.Audio));
            Assert.False(valid(ddr, DirectoryProperties.ShortcutType.Title));
            Assert.True(valid(gfx, DirectoryProperties.ShortcutType.Means) && valid(gfx, DirectoryProperties.ShortcutType.Title));
            Assert.False(valid(gfx, DirectoryProperties.ShortcutType.Talent) || valid(gfx, DirectoryProperties.ShortcutType.Audio));
            Assert.False(valid(sound, DirectoryProperties.ShortcutType.Talent) || valid(sound, DirectoryProperties.ShortcutType.Means));
            // A video or still is no title (ClipInfoLoader's IsTitle), and the clip's other readers (ClipModel's
            // speed and transcoding, the duration menus) know the kinds as Video and Still, the folders' names.
            Assert.False(valid(DirectoryProperties.ShortcutType.Talent | DirectoryProperties.ShortcutType.Means, DirectoryProperties.ShortcutType.Title));
            Assert.Equal(DirectoryProperties.ShortcutType.Video, DirectoryProperties.ShortcutType.Talent);
            Assert.Equal(DirectoryProperties.ShortcutType.Still, DirectoryProperties.ShortcutType.Means);
            // DDR's clip menu offers Speed, Split and Audio level to a HighResPreview (a loaded video), and the DDR's Add
            // browser takes its content types as categories of its extension table (Video, Still, Audio), whose left
            // pane heads them by Video, Image and Wav.
            Assert.True(DirectoryProperties.ShortcutType.HighResPreview == DirectoryProperties.ShortcutType.Talent && ddr == (DirectoryProperties.ShortcutType.Video | DirectoryProperties.ShortcutType.Still | DirectoryProperties.ShortcutType.Audio));
            Assert.Equal(ddr, DirectoryProperties.ShortcutType.Video | DirectoryProperties.ShortcutType.Image | DirectoryProperties.ShortcutType.Wav);
            string stills = NewDirectory();
            DirectoryProperties.SetProperties(DirectoryProperties.GetShortcutType("stills"), stills, "");
            Assert.Equal(stills, DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.Still));
        }

        [Fact]
        public void LauncherFoldersGiveShowMediaPathsThatSurviveSerializing()
        {
            string root = NewDirectory();
            Assert.Equal(DirectoryProperties.ShortcutType.SessionDir, DirectoryProperties.GetShortcutType("sessions"));
            Assert.Equal(DirectoryProperties.ShortcutType.sUnknown, DirectoryProperties.GetShortcutType("no_such_tag"));
            DirectoryProperties.SetProperties(DirectoryProperties.GetShortcutType("clips"), root + "clips", "");
            Assert.Equal(root + "clips" + Path.DirectorySeparatorChar, DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.Video));

            string sessions = root + "sessions";
            Show.New(sessions, "Show3", new List<ShowDrive>(), "", false);
            Show show = Show.Load(sessions, "Show3");
            string clip = Path.Combine(root, "clips", "show3", "a.mov");
            string serialized = show.ToSerializePath(clip);

            Assert.Equal("*0*a.mov", serialized);
            Assert.Equal(clip, show.ToNativePath(serialized));
            Assert.Null(Show.Load(sessions, "Missing"));
        }

        [Fact]
        public void ExtensionsConfigIsReadAndMissingOrMalformedFilesAreHandled()
        {
            string dir = NewDirectory();
            string file = dir + "extensions.xml";
            File.WriteAllText(file, "<extensions><extension suffix=\"mov\" type=\"video\" /><extension suffix=\".psd\" type=\"still\" hide_extension=\"true\" /><extension type=\"audio\" /></extensions>");
            ExtensionHandler handler = ExtensionHandler.GetExtensionHandler();
            handler.ParseExtensionsXML(file);
            handler.ParseExtensionsXML(dir + "missing.xml");

            Assert.Equal(ExtensionHandler.FilterType.Video, handler.GetExtensionType(".MOV"));
            Assert.Equal(ExtensionHandler.FilterType.Stills, handler.GetExtensionType(".psd"));
            Assert.True(handler.GetExtensions(ExtensionHandler.FilterType.Borders).Contains(".psd"));
            Assert.True(handler.IsExtensionHidden(".psd"));
            // The file browsers match a filter by its printed name, which a second name on a value makes either one.
            Assert.Equal(Enum.GetNames(typeof(ExtensionHandler.FilterType)).Length, new HashSet<ExtensionHandler.FilterType>((ExtensionHandler.FilterType[])Enum.GetValues(typeof(ExtensionHandler.FilterType))).Count);

            File.WriteAllText(file, "<extensions>");
            Assert.Throws<XmlException>(() => handler.ParseExtensionsXML(file));
        }
    }
}
