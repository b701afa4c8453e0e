using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Xml.Linq;
using Components.UI.LiveSetControls.Entities;
using Xunit;

namespace Components.UI.LiveSetControls.Tests
{
    // LiveSetModel and the views are FrameworkElements (PresentationFramework, not in Mono): these
    // tests follow their jobs through the classes they rest on.
    public class LiveSetTests
    {
        static string WriteSet(string xml)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "Studio.LiveSet");
            File.WriteAllText(path, xml);
            return path;
        }

        // As LiveSetModel.LoadInfo reads a set file chosen with "set_liveset".
        [Fact]
        public void ConfigurationBlocksAreReadFromTheSetFile()
        {
            string path = WriteSet(
                "<mesh version='5.1'><info set_name='News' shot_name='Wide'>" +
                "<settings xres='1920' yres='1080' max_zoom='3'/>" +
                "<inputs><input no='0' name='Anchor' positionable='true'/><input no='3' keyable='true'/></inputs>" +
                "<presets><preset offsetX='0.5' offsetY='-0.25' scale='1.5'/><preset scale='2'/></presets></info>" +
                "<UI><start_position mul='1.5,2' add='0.1,-0.2'/><end_position mul='4,2.5'/></UI></mesh>");
            try
            {
                var info = LiveSetConfig.Load(path);
                Assert.Equal(path, info.FilePath);
                Assert.Equal("5.1", info.Version);
                Assert.Equal("News", info.Details.SetName);
                Assert.Equal("Wide", info.Details.ShotName);
                Assert.Equal(1920, info.Details.Settings.Width);
                Assert.Equal("16:9", info.Details.Settings.AspectRatio);
                // The end position's zoom overrides max_zoom.
                Assert.Equal(4, info.Details.Settings.MaxScale);
                Assert.Equal(2, info.UI.StartScale);
                Assert.Equal(new Point(0.1, -0.2), info.UI.StartOffset);
                Assert.Equal("Anchor", info.Details.Inputs[0].Name);
                Assert.True(info.Details.Inputs[0].IsPositionable);
                Assert.True(info.Details.Inputs[1].IsKeyable);
                Assert.Equal(4, info.SourcesCount);
                Assert.Equal(2, info.Details.Presets.Length);
                Assert.Equal(new Point(0.5, -0.25), info.Details.Presets[0].Offset);
                Assert.Equal(1.5, info.Details.Presets[0].Scale);
                Assert.Equal(new Point(0, 0), info.Details.Presets[1].Offset);
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(path), true);
            }
        }

        // A set file's factors are written with a dot, whatever the machine's language.
        [Fact]
        public void StartAndEndPositionsReadTheSameUnderACommaDecimalCulture()
        {
            string path = WriteSet(
                "<mesh version='5.1'><info><settings xres='1920' yres='1080' max_zoom='3'/></info>" +
                "<UI><start_position mul='1.5,2' add='0.1,-0.2'/><end_position mul='4,2.5' add='0.5,0.25'/></UI></mesh>");
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var info = LiveSetConfig.Load(path);
                Assert.Equal(2, info.UI.StartScale);
                Assert.Equal(new Point(0.1, -0.2), info.UI.StartOffset);
                Assert.Equal(4, info.UI.EndScale);
                Assert.Equal(new Point(0.5, 0.25), info.UI.EndOffset);
                Assert.Equal(4, info.Details.Settings.MaxScale);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                Directory.Delete(Path.GetDirectoryName(path), true);
            }
        }

        [Fact]
        public void UnreadableOrForeignFilesGiveDefaultsOrNothing()
        {
            Assert.Null(LiveSetConfig.Load(""));

            string path = WriteSet("<mesh><info");
            try
            {
                var broken = LiveSetConfig.Load(path);
                Assert.Equal(path, broken.FilePath);
                Assert.Equal(2, broken.SourcesCount);
                Assert.Equal(5, broken.Details.Settings.MaxScale);
                Assert.Empty(broken.Details.Presets);
                Assert.Null(broken.UI);

                File.WriteAllText(path, "<scene/>");
                Assert.Null(LiveSetConfig.Load(path).Details);

                // A LiveSet3 set ignores its UI block: the end position does not cap the zoom.
                File.WriteAllText(path, "<mesh><info type='LiveSet3'><settings max_zoom='7'/></info><UI><end_position mul='2,2'/></UI></mesh>");
                var liveSet3 = LiveSetConfig.Load(path);
                Assert.True(liveSet3.HasLiveSet3Features);
                Assert.False(liveSet3.UI.HasEndScale);
                Assert.Equal(7, liveSet3.Details.Settings.MaxScale);
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(path), true);
            }
        }

        // LiveSetModel.LoadInfo falls back to the built-in set when no file can be read.
        [Fact]
        public void BuiltInSetIsTheDefaultTwoLayerSet()
        {
            var resources = typeof(LiveSetConfig).Assembly.GetType("Components.UI.LiveSetControls.Resources.DefaultLiveSets");
            var bytes = (byte[])resources.GetProperty("Default_2_Layer_LiveSet", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var info = new LiveSetConfig("", XElement.Parse(Encoding.ASCII.GetString(bytes)));
            Assert.Equal("Default", info.Details.SetName);
            Assert.Equal("2 Layer", info.Details.ShotName);
            Assert.Equal(2, info.SourcesCount);
        }

        // A preset chosen in the list is copied to the shown item, with one change for the switch.
        // (Following it, Observe with follow, needs DependencyPropertyDescriptor.AddValueChanged,
        // which Mono's WindowsBase lacks.)
        [Fact]
        public void ChosenPresetIsCopiedToTheShownItem()
        {
            var chosen = new LiveSetItem { Offset = new Point(0.3, 0.1), Scale = 2 };
            var shown = new LiveSetItem();
            int changes = 0;
            shown.Changed += (s, e) => changes++;

            shown.Observe(chosen, false, true);
            Assert.Equal(1, changes);
            Assert.True(shown.IsObserving);
            Assert.Equal(new Point(0.3, 0.1), shown.Offset);
            Assert.Equal(2, shown.Scale);

            shown.Apply(new LiveSetItem { Offset = new Point(-0.2, 0), Scale = 1.25 });
            shown.Apply(null);
            Assert.Equal(new Point(-0.2, 0), shown.Offset);
            Assert.Equal(1.25, shown.Scale);
        }

        // As the holoset editor exports a holoset and the LiveSet controls list and preview it.
        [Fact]
        public void HolosetPreviewOpensACompiledHolosetAndRefusesAMissingOne()
        {
            string path = WriteSet("");
            GCHandle pinned = GCHandle.Alloc(new byte[4 * 2 * 4], GCHandleType.Pinned);
            try
            {
                using (var editor = new HolosetPreview())
                {
                    IntPtr state = editor.LoadCubeMapImage(pinned.AddrOfPinnedObject(), 4, 2);
                    Assert.Equal(new System.Drawing.Size(4, 2), editor.CubeMapSize(state));
                    editor.SetCubeMapImage(state, false, 90, false, 60, 512);
                    editor.ReleaseCubeMapState(state);
                    editor.SetPreset(0, 0.1, 0.2, 1.5);
                    Assert.True(editor.Compile(path, 0, 0, 1));
                }
                var info = LiveSetConfig.Load(path);
                Assert.True(info.IsHoloset);
                Assert.Equal("Studio", info.Details.SetName);
                Assert.Equal(8, info.Details.Presets.Length);
                Assert.Equal(new Point(0.1, 0.2), info.Details.Presets[0].Offset);
                Assert.Equal(1.5, info.Details.Presets[0].Scale);
                using (var preview = new HolosetPreview(path))
                {
                    var thumbnail = preview.AddOutputState("thumbnail", 98, 55);
                    Assert.Same(thumbnail, preview.GetOutputState("thumbnail"));
                    Assert.Equal(98, thumbnail.Width);
                    Assert.Null(preview.GetOutputState("main"));
                }
                var error = Assert.Throws<Exception>(() => new HolosetPreview(path + ".missing"));
                Assert.Contains("couldn't load holoset", error.Message);
            }
            finally
            {
                pinned.Free();
                Directory.Delete(Path.GetDirectoryName(path), true);
            }
        }
    }
}
