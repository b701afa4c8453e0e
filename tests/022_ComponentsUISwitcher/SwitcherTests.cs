using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.SimulatedInputNS;
using Components.UI.VideoControls.Interfaces;
using Framework.UI.Video.Switcher.Thumbnail;
using video_source_enum = FrameWork.Data.Switcher.thumbnail_settings.Types.thumbnail_type.Types.video_source_enum;
using Xunit;

namespace Components.UI.Switcher.Tests
{
    // Switcher (static List<Brush> fields) and everything that reads its counts need PresentationCore,
    // which Mono lacks; these tests go through the simulated-input models the switcher sends to the
    // engine, wired as SimulatedInputMain's constructor wires them (one DSK overlay here).
    public class SwitcherTests
    {
        readonly SimulatedInputMain main = new SimulatedInputMain();
        readonly List<AttributeChangedEventArgs> changes = new List<AttributeChangedEventArgs>();

        // Mono's first compile of ASimulatedInput.PropertyChangedHandler (whose unknown-type branch
        // names Switcher) throws the Switcher TypeLoadException once; later calls run normally.
        static SwitcherTests()
        {
            try { new MainTBar(new SimulatedInputMain(), "warm").position = "1"; } catch (TypeLoadException) { }
        }

        public SwitcherTests()
        {
            main.tbar = new MainTBar(main, "simulated_input", true);
            main.overlay = new List<Overlay> { new Overlay("GFX1", 0, main, "simulated_input") };
            main.AttributeChanged += (s, e) => changes.Add(e);
        }

        [Fact]
        public void TBarMoveReportsBackgroundTBarPositionPath()
        {
            main.tbar.position = "0.5";
            var e = Assert.Single(changes);
            Assert.Equal("simulated_input.tbar.position", e.attrChgd);
            Assert.Equal("0.5", e.NewValue);
            Assert.Equal("0.0", e.OldValue);
        }

        [Fact]
        public void DskSourceAndEffectReportOverlayPaths()
        {
            main.overlay[0].source = "BFR1";
            main.overlay[0].effect = "Wipe";
            Assert.Equal(new[] { "simulated_input.overlay#0.source", "simulated_input.overlay#0.effect" }, changes.Select(c => c.attrChgd));
            Assert.Equal("GFX1", changes[0].OldValue);
            Assert.Equal("Wipe", changes[1].NewValue);
        }

        [Fact]
        public void SourceTakenToProgramIsInEngineXml()
        {
            main.main_source = "DDR1";
            main.preview_source = "Net1";
            main.overlay[0].tbar.position = 1.0;
            XElement xe = ControlsHelper.ToXElement(main);
            Assert.Equal("simulated_input", xe.Name.LocalName);
            Assert.Equal("DDR1", (string)xe.Attribute("main_source"));
            Assert.Equal("Net1", (string)xe.Attribute("preview_source"));
            XElement ovr = xe.Element("overlay");
            Assert.Equal("GFX1", (string)ovr.Attribute("source"));
            Assert.Equal(1.0, (double)ovr.Element("tbar").Attribute("position"));
            Assert.Equal("0.0", (string)xe.Element("tbar").Attribute("position"));
        }

        [Fact]
        public void SilentSettersAndConstructionReportNothing()
        {
            main.overlay[0].tbar.positionSilent = 0.7;
            main.overlay[0].effect_Silent = "Wipe";
            main.main_source_Silent = "DDR2";
            Assert.Empty(changes);
            Assert.Equal(0.7, main.overlay[0].tbar.position);
        }

        [Fact]
        public void CropWithoutParentTakesEdits()
        {
            // The parent is optional: a crop built with only its parent's name reports its edits to no one.
            var crop = new Crop(ParentName: "simulated_input");
            crop.left = 8;
            Assert.Equal(8, crop.left);
            Assert.Equal(0, crop.top);
        }

        [Fact]
        public void ColumnSourceIdsAndBadInputNumber()
        {
            string dir = Path.Combine(Path.GetTempPath(), "sw_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            SessionHandler.GetSessionHandler().InitSessionHandler(dir, "Switcher", "");
            Assert.Equal("v3", new Column("DDR1", "DDR 1", "D1", ColumnType.DDR, 2, "3").SwitcherModuleId);
            Assert.Equal("4", new Column("Input4", "Input 4", "I4", ColumnType.InOut, 5, "4").SwitcherModuleId);
            Assert.Equal("-1", new Column("Input5", "Input 5", "I5", ColumnType.InOut, 6, null).SwitcherModuleId);
            // An empty module id is no module id, as null is: the column is built with input number -1.
            Assert.Equal(-1, new Column("Input7", "Input 7", "I7", ColumnType.InOut, 8, "").SwitcherInputNumber);
            Assert.Throws<FormatException>(() => new Column("Input6", "Input 6", "I6", ColumnType.InOut, 7, "x"));
        }

        [Fact]
        public void ProgramRowResolvesToEngineOutputBus()
        {
            Assert.Equal("output", BusList.GetBus(Rows.PROGRAM).SwitcherXmlName);
            Assert.Equal(Rows.PROGRAM, BusList.GetBusList().GetRowType("switcher_output"));
            Assert.Equal(Rows.PREVIEW, BusList.GetBusList().GetRowType("Preview"));
            Assert.Equal(Rows.NONE, BusList.GetBusList().GetRowType("aux9"));
            Assert.Null(BusList.GetBus("Program"));
        }

        [Fact]
        public void PaneModeHasOneNameForTheSavedConfigMode()
        {
            // The pane saves its mode as "configmode" by name and reads LiveSet back by that text.
            Assert.Equal(Enum.GetNames(typeof(SwitcherConfigurationMode)).Length, Enum.GetValues(typeof(SwitcherConfigurationMode)).Cast<SwitcherConfigurationMode>().Distinct().Count());
        }

        [Fact]
        public void PaneLayersPrintOneNameEach()
        {
            // A pane's layer is printed into its shortcut names (main_dsk1_select) and parsed back: no layer has an alias.
            var layers = Enum.GetValues(typeof(eLayerPrefix)).Cast<eLayerPrefix>().Where(l => l < eLayerPrefix.NADA).ToList();
            Assert.Equal(layers.Count, layers.Distinct().Count());
        }

        [Fact]
        public void SnapshotSourcesAreThumbnailDataSources()
        {
            // The presets' and comp bins' snapshots send their source as thumbnail_settings' video_source_enum.
            foreach (Thumbnail.VideoSourceType t in Enum.GetValues(typeof(Thumbnail.VideoSourceType)))
                Assert.True(Enum.IsDefined(typeof(video_source_enum), (int)t), t.ToString());
        }

        // A crosspoint row's config request goes through CrosspointPane to its model; TCHDLive takes the model's
        // sender as the column whose input config it opens. (In this class: the session handler is shared.)
        [Fact]
        public void RowConfigRequestReachesTheModelsListenerWithTheColumnAsSender()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cp_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            SessionHandler.GetSessionHandler().InitSessionHandler(dir, "Switcher", "");
            var column = new Column("Input4", "Input 4", "I4", ColumnType.InOut, 5, "4");
            using (var model = new CrosspointModel(0, "Crosspoint", "OUT {0}", new string[0]))
            {
                object sender = null;
                model.RequestConfig += (s, e) => sender = s;
                model.ProcessRequestConfig(new object(), new ColumnEventArgs { Column = column });
                Assert.Same(column, sender);
            }
        }
    }
}
