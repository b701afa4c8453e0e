using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Components.UI.Config;
using FrameWork.Communication3.CLR;
using Framework.UI.Video;
using FrameWork.Data.Launcher;
using Xunit;
using T = Components.UI.Config.DirectoryProperties.ShortcutType;

namespace Launcher.Tests
{
    public class LauncherTests
    {
        class CommandInput : CommunicationsServerInterface
        {
            public readonly BlockingCollection<string> Received = new BlockingCollection<string>();
            public override void ProcessXml(Xml p_msg) { Received.Add(p_msg.GetDataString()); }
        }

        [Fact]
        public void LauncherWritesTheSessionForTheProgramAndEndsOnExit()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string input = "ListMedia" + Guid.NewGuid().ToString("N") + ":command";
            Process launcher = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "Launcher.exe") + "\" 007 \"<module><input type='command' name='" + input + "'/></module>\"") { UseShellExecute = false });
            try
            {
                // The program is started once the state is written: its command input answers.
                Assert.True(SpinWait.SpinUntil(() => { using (Xml ping = new Xml("<ping/>")) return ping.Send(input); }, 20000));

                // 018's Launcher.Configuration is a view model over this state data (its view model needs WPF).
                using (VmStateData<configuration.Builder> state = new VmStateData<configuration.Builder>("Launcher.configuration"))
                {
                    configuration read = state.GetData().Build();
                    Assert.Equal("Show", read.SessionName);
                    string sessions = read.DirectoryPairList.Where(dir => "sessions".Equals(dir.Tag, StringComparison.OrdinalIgnoreCase)).First().PathsList.First();
                    Assert.Equal(Path.Combine(folder, "Media", "Sessions"), sessions);
                    Assert.True(Directory.Exists(sessions));
                    Assert.Equal(1920, read.VideoSettings.Xres);
                    // 006 maps the imt tag to IMT, where 034's macros look for the keyboard_cfg.xml that 026 ships.
                    string imt = read.DirectoryPairList.First(dir => Components.UI.Config.DirectoryProperties.GetShortcutType(dir.Tag) == Components.UI.Config.DirectoryProperties.ShortcutType.IMT).PathsList.First();
                    Assert.True(File.Exists(Path.Combine(imt, "keyboard_cfg.xml")));
                    // 017's playlist transitions (PlaylistTransition.Presets) take their defaults from the folder above
                    // the PlaylistTransitionData folder, whose parent they read when its window is made.
                    string transitions = read.DirectoryPairList.First(dir => Components.UI.Config.DirectoryProperties.GetShortcutType(dir.Tag) == Components.UI.Config.DirectoryProperties.ShortcutType.PlaylistTransitionData).PathsList.First();
                    Assert.NotNull(Directory.GetParent(transitions).Parent);
                }

                // 017 reads the product's constants through 018's DefinedConstant: its switcher and mixer inputs, counted
                // past the hardware inputs that 017's config records, in the config's audio channels.
                XElement config = XElement.Load(Path.Combine(folder, "017.config.xml"));
                using (Framework.UI.Video.Launcher.DefinedConstant constants = new Framework.UI.Video.Launcher.DefinedConstant())
                {
                    Assert.Equal((int)config.Element("audio_format").Element("settings").Attribute("no_channels"), constants.GetConstantIntValue("#NUM_AUDIO_CHANNELS"));
                    Assert.True(constants.GetConstantIntValue("#PHY_DDR1A") >= config.Element("record_configs").Elements().Count());
                    Assert.True(constants.GetConstantIntValue("#AUD_IN_XDDR_1A") >= config.Element("record_configs").Elements().Count());
                    Assert.Equal(constants.GetConstantIntValue("#AUD_IN_COUNT") - 1, constants.GetConstantIntValue("#AUD_FX_MAIN_OUTPUT"));
                    Assert.Equal(32, constants.GetConstantIntValue("#PHY_COUNT"));
                    Assert.Equal(5, constants.GetConstantIntValue("#SIM_ME_4"));
                    Assert.Equal("", constants.GetConstantValue("#DEDICATED_THUMB_VOLUME"));
                }

                Assert.False(launcher.HasExited);
                using (Xml exit = new Xml("<exit/>"))
                    Assert.True(exit.Send("Application.Launcher"));
                Assert.True(launcher.WaitForExit(10000));
                Assert.Equal(0, launcher.ExitCode);
            }
            finally
            {
                if (!launcher.HasExited) launcher.Kill();
            }
        }

        [Fact]
        public void ConfigReachesTheCommandInputThatTheParamNamesWithTheLaunchersSession()
        {
            string name = "UI" + Guid.NewGuid().ToString("N") + ":command";
            Thread sender = new Thread(() => Program.SendConfig("017", "<module><input type=\"video\" name=\"v\"/><input type=\"command\" name=\"" + name + "\"/></module>"));
            sender.Start();
            // Sent again until the command input answers.
            Thread.Sleep(300);
            using (CommandInput commands = new CommandInput())
            using (new Server(name, commands))
            {
                string config;
                Assert.True(commands.Received.TryTake(out config, 10000));
                XElement received = XElement.Parse(config);
                Assert.Equal(XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "017.config.xml")).Elements().Select(e => e.Name), received.Elements().Select(e => e.Name));
                Assert.Equal("Show", (string)received.Attribute("session_name"));
                Assert.True(sender.Join(5000));
            }
        }

        // 019's ISO monitor menu (a WPF ContextMenu, read here as XML) keeps a source item whose InternalName is a column of
        // ColumnList (GetColumnByName): each column of 026's shipped config is a pick (OnSourceMenuItemClicked, the monitor's
        // input) and, as scope_<id>, a scope source (WfmSourceClicked).
        [Fact]
        public void EachColumnOfTheShippedConfigIsAnIsoMonitorSourceAndScopeSource()
        {
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..");
            XElement menu = XElement.Load(Path.Combine(root, "019_ComponentsUIIsoMonitors", "src", "IsoContextMenu.xaml"));
            XElement config = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "026.config.xml"));
            foreach (string id in config.Element("switcher_column_config").Descendants("column").Select(c => (string)c.Attribute("id")))
            {
                Assert.Single(menu.Descendants(), e => e.Name.LocalName == "SourceMenuItem" && (string)e.Attribute("InternalName") == id && (string)e.Attribute("PreviewMouseDown") == "OnSourceMenuItemClicked");
                Assert.Single(menu.Descendants(), e => e.Name.LocalName == "SourceMenuItem" && (string)e.Attribute("InternalName") == "scope_" + id && (string)e.Attribute("PreviewMouseDown") == "WfmSourceClicked");
            }
        }

        // 031's SetupCategoryExtensions takes each member inside a caller's mask as a category, and its filter from the
        // category table's row (XDFileBrowserController); neither loads under Mono, so both are copied here.
        private static readonly T[] CategoryTable = { T.Video, T.Still, T.Titles, T.GFX, T.Audio, T.Sounds, T.Music, T.Spotlight, T.GetSubCategories, T.Logo, T.Transitions, T.LiveSets, T.ISO, T.Session, T.HTML };

        private static T[] Categories(T flags) => Enum.GetValues(typeof(T)).Cast<T>().Distinct().Where(cat => (cat & flags) == cat).ToArray();

        // 031's FileBrowser heads its left pane's roots by the kinds of its header table (FileBrowser.cs, _dictCategoryHeaders)
        // and SetupCategoryExtensions lists a category's files by its row in the category table; neither class loads under
        // Mono (WPF), so the kinds are read here as they read them.
        [Fact]
        public void BrowserHasARootForEachKindItListsAndRecentAndAddedFoldersListEveryKind()
        {
            var headers = new[] { DirectoryProperties.ShortcutType.Video, DirectoryProperties.ShortcutType.Image, DirectoryProperties.ShortcutType.PSD, DirectoryProperties.ShortcutType.MyMediaLocations, DirectoryProperties.ShortcutType.Wav, DirectoryProperties.ShortcutType.Wipe, DirectoryProperties.ShortcutType.LiveEvents, DirectoryProperties.ShortcutType.CustomTransitions, DirectoryProperties.ShortcutType.Flow, DirectoryProperties.ShortcutType.FlowFiles, DirectoryProperties.ShortcutType.BVTStyles, DirectoryProperties.ShortcutType.LensFlare, DirectoryProperties.ShortcutType.TV3DPowerFX, DirectoryProperties.ShortcutType.Recents };
            // The header table's initializer throws on a repeated key; SetDefaultTreeViewItem finds the my-media root as MyMedia.
            Assert.Equal(headers.Length, headers.Distinct().Count());
            Assert.Contains(DirectoryProperties.ShortcutType.MyMedia, headers);
            // 017's Import Media (Clips | Stills) and the ISO monitor's Browse (Still): each category has a root and a row.
            foreach (DirectoryProperties.ShortcutType cat in Categories(DirectoryProperties.ShortcutType.Clips | DirectoryProperties.ShortcutType.Stills).Concat(Categories(DirectoryProperties.ShortcutType.Still)))
                Assert.True(headers.Contains(cat) && CategoryTable.Contains(cat), cat.ToString());
            // The recent folders and the folders added with "+" (saved on closing as the Gallery's, read back as added) have a
            // root and list every kind (GetFilesPerFolder); a category with a row lists its own.
            Assert.Equal(DirectoryProperties.ShortcutType.DefaultTVINODisplay, DirectoryProperties.ShortcutType.Gallery);
            Func<DirectoryProperties.ShortcutType, bool> everyKind = cat => cat.HasFlag(DirectoryProperties.ShortcutType.RecentCombined) || cat.HasFlag(DirectoryProperties.ShortcutType.CaptureCombined);
            Assert.True(new[] { DirectoryProperties.ShortcutType.RecentFolders, DirectoryProperties.ShortcutType.DefaultTVINODisplay }.All(cat => headers.Contains(cat) && everyKind(cat)));
            Assert.False(CategoryTable.Any(everyKind));
            // DDR's Add and its transition slots browse Transitions, the LiveSet browses LiveSets: the settings' folders, read
            // by tag as 026 and 017 read the launcher's, give each one.
            XElement directories = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FrameWork.Versions.CLR.Access.SettingsFileName)).Element("launcher").Element("directories");
            Assert.Single(directories.Elements(), dir => DirectoryProperties.GetShortcutType(dir.Name.LocalName) == DirectoryProperties.ShortcutType.Transitions);
            Assert.Single(directories.Elements(), dir => DirectoryProperties.GetShortcutType(dir.Name.LocalName) == DirectoryProperties.ShortcutType.LiveSets);
        }

        // The extensions file the configs name, found as 026, 011 and 017 look for it (in the folders of the <extensions>
        // dir: the settings' shortcut folder, beside the launcher), read into 006's ExtensionHandler and matched against
        // the categories that the browsers' callers pass. 031's SetupCategoryExtensions, which takes each member inside a
        // caller's mask as a category and its category table's filter as its list, can't load under Mono (FileBrowser is
        // a WPF window): the categories are taken here as it takes them.
        [Fact]
        public void ShippedExtensionsListEachCallersFilesUnderItsCategories()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            XElement directories = XElement.Load(Path.Combine(folder, FrameWork.Versions.CLR.Access.SettingsFileName)).Element("launcher").Element("directories");
            foreach (string part in new[] { "011", "017", "026" })
            {
                XElement extensions = XElement.Load(Path.Combine(folder, part + ".config.xml")).Element("extensions");
                XElement dir = directories.Elements().First(d => DirectoryProperties.GetShortcutType(d.Name.LocalName) == DirectoryProperties.GetShortcutType((string)extensions.Attribute("dir")));
                string file = Path.Combine(folder, dir.Value, (string)extensions.Attribute("filename"));
                Assert.True(File.Exists(file));
                ExtensionHandler.GetExtensionHandler().ParseExtensionsXML(file);
            }
            // Import Media and the publish bin's Add: the media categories, headed by Image, Wav and Video.
            Assert.Equal(new[] { DirectoryProperties.ShortcutType.Image, DirectoryProperties.ShortcutType.Wav, DirectoryProperties.ShortcutType.Video }, Categories(DirectoryProperties.ShortcutType._UserDefined));
            Assert.Equal(DirectoryProperties.ShortcutType._UserDefined, DirectoryProperties.ShortcutType.MediaLastBrowsedLocation);
            // GFX1's Add: its content types ("Stills|Titles") as DDR.AddFromBrowser masks them, and the transitions; the
            // titles headed by PSD.
            var gfx = ((DirectoryProperties.ShortcutType.Directory | DirectoryProperties.ShortcutType.Titles) & (DirectoryProperties.ShortcutType.Video | DirectoryProperties.ShortcutType.Still | DirectoryProperties.ShortcutType.Audio | DirectoryProperties.ShortcutType.Titles)) | DirectoryProperties.ShortcutType.Transitions;
            Assert.Equal(new[] { DirectoryProperties.ShortcutType.Image, DirectoryProperties.ShortcutType.PSD, DirectoryProperties.ShortcutType.Wipe }, Categories(gfx));
            // The other callers (017's Import Media and frame buffer, 022's frame buffer, DSK and comp browses, 004's LiveSet,
            // 033's transition slot, 015's title editor): each member inside each mask has a row in SetupCategoryExtensions'
            // category table (copied here), so none throws at dict[cat] and leaves the browser flagged open.
            var masks = new[] { T.Media | T.Image | T.Audio, T.TitlesLogInclude, T.ImportArchive, T.iLIVE | T.MOTIONTITLES | T.MEDIA | T.MOTIONLAYERS, T.MOTIONTITLES, T.TITLES,
                                T.DSKTransitionPresetChoice, T.DSKBackgroundTransitionPresetChoice, T.Compositions, T.Compositions | T.Transitions, T.LIVESETS, T.TypeSets, T.Animg | T.Titles, T.Titles_GFX, T.Load_CG };
            foreach (T mask in masks)
                Assert.All(Categories(mask), cat => Assert.Contains(cat, CategoryTable));
            Assert.Equal(new[] { T.Still, T.Audio, T.Video }, Categories(masks[0]));
            Assert.Equal(new[] { T.LiveSets, T.Transitions }, Categories(masks[9]));
            // 017's playlist transition tiles' Add (BrowseTransitionPresets), crossfade or not: the transitions alone, .trans and .effect.
            Assert.All(new[] { T.DS_TRANSITIONS, T.DS_USER_PRESETS }, mask => Assert.Equal(new[] { T.Transitions }, Categories(mask)));
            Assert.Contains(".effect", ExtensionHandler.GetExtensionHandler().GetExtensions(ExtensionHandler.FilterType.Transitions).Cast<string>());
            // A folder holding one file of each kind: each file is listed under its category's filter alone.
            string[] files = { "a.mov", "b.jpg", "c.wav", "d.cgxml", "e.trans", "f.liveset" };
            ExtensionHandler.FilterType[] filters = { ExtensionHandler.FilterType.Video, ExtensionHandler.FilterType.Still, ExtensionHandler.FilterType.Audio, ExtensionHandler.FilterType.Titles, ExtensionHandler.FilterType.Transitions, ExtensionHandler.FilterType.VirtualSets };
            foreach (ExtensionHandler.FilterType filter in filters)
                Assert.Equal(files[Array.IndexOf(filters, filter)], files.Single(f => ExtensionHandler.GetExtensionHandler().GetExtensions(filter).Cast<string>().Any(ext => f.EndsWith(ext))));
        }
    }
}
