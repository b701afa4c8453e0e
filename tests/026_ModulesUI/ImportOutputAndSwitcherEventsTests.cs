using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Components.UI.Config;
using FrameWork.Communication4.CLR;
using Framework.UI.Video;
using Modules.UI.Importing;
using Xunit;
using NetOut = FrameWork.Data.Network.Output.configuration;

namespace Modules.UI.Tests
{
    // Under Mono: ImportConfiguration's static constructor needs PresentationFramework (BindingOperations) and
    // ImportItem's ImageSource properties need PresentationCore, so the import queue is followed down to
    // ImportItemConfiguration's Serialize/Load (internal, called here by reflection) and the session file they go
    // through, as SaveContent/LoadContent use them. TCHDCommand needs the TCHDLive window, 018's output
    // Configuration and ColumnList need Fc4Binding (DependencyPropertyDescriptor), OutputConfigRow holds MenuItem
    // and SwitcherEventsServer a TCHDLive field, so the output job is followed to the message.
    // The session handler is one per process: classes that open sessions share this collection so they don't interleave.
    [Collection("SessionHandler")]
    public class ImportOutputAndSwitcherEventsTests
    {
        static readonly MethodInfo LoadItem = typeof(ImportItemConfiguration).GetMethod("Load", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly MethodInfo SerializeItem = typeof(ImportItemConfiguration).GetMethod("Serialize", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);

        // SaveContent's path: each item serialized under ImportConfigurationItems in the session, the session
        // written to its file; LoadContent's path: the session read back from that file and each "item" loaded.
        static List<ImportItemConfiguration> SaveAndReadBack(params ImportItemConfiguration[] items)
        {
            string dir = Path.Combine(Path.GetTempPath(), "t2import_" + Guid.NewGuid().ToString("N"));
            string name = "import" + Guid.NewGuid().ToString("N");
            SessionHandler session = SessionHandler.GetSessionHandler();
            session.InitSessionHandler(dir, name, "");
            XElement queue = new XElement("ImportConfigurationItems", new XAttribute("ImportClipsToLocations", "false"));
            foreach (ImportItemConfiguration item in items)
                queue.Add((XElement)SerializeItem.Invoke(item, null));
            session.SetXmlElement(queue, true);

            session.InitSessionHandler(dir, name, "");
            Assert.True(File.Exists(Path.Combine(dir, name, name + ".session")));
            var loaded = new List<ImportItemConfiguration>();
            foreach (XElement element in session.GetXmlElement("ImportConfigurationItems").Elements("item"))
            {
                var item = new ImportItemConfiguration();
                Assert.True((bool)LoadItem.Invoke(item, new object[] { element }));
                loaded.Add(item);
            }
            return loaded;
        }

        static ImportItemConfiguration Clip()
        {
            return new ImportItemConfiguration
            {
                ID = Guid.NewGuid(), FileLocation = @"C:\clips\opening.mov", Title = "Opening", Comment = "take 2",
                FrameWidth = 1920, FrameHeight = 1080, IsClip = true, IsProRes = true, Framerate = 29.97,
                Frameposition = 12, FullDuration = 10.5, Inpoint = 2.5, Outpoint = 8,
            };
        }

        [Fact]
        public void ImportQueueItemIsReadBackFromTheSessionFile()
        {
            ImportItemConfiguration clip = Clip();
            ImportItemConfiguration loaded = Assert.Single(SaveAndReadBack(clip));
            Assert.Equal(clip.ID, loaded.ID);
            Assert.Equal(@"C:\clips\opening.mov", loaded.FileLocation);
            Assert.Equal("Opening", loaded.Title);
            Assert.Equal("take 2", loaded.Comment);
            Assert.True(loaded.IsClip);
            Assert.True(loaded.IsProRes);
            Assert.Equal(1920, loaded.FrameWidth);
            Assert.Equal(10.5, loaded.FullDuration);
            Assert.Equal(2.5, loaded.Inpoint);
            Assert.Equal(8, loaded.Outpoint);
            Assert.Equal(5.5, loaded.ClipDuration);
        }

        [Fact]
        public void ImportQueueTimesSurviveACommaDecimalLocale()
        {
            // The file's numbers are XML (invariant) numbers; an operator whose regional format writes 2,5 must
            // still get the in point 2.5 and frame rate 29.97 back, not 25 and 2997.
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                ImportItemConfiguration loaded = Assert.Single(SaveAndReadBack(Clip()));
                Assert.Equal(2.5, loaded.Inpoint);
                Assert.Equal(29.97, loaded.Framerate);
                Assert.Equal(5.5, loaded.ClipDuration);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }
        }

        [Fact]
        public void ImportClipOutPointAtOrBeforeInPointFallsBackToFullDuration()
        {
            // The item's own rule, which LoadContent's restore relies on: an out point not after the in point
            // is no range (and is not saved), so the clip plays its full duration.
            ImportItemConfiguration clip = Clip();
            clip.Outpoint = 2.5;
            Assert.Equal(10.5, clip.ClipDuration);
            ImportItemConfiguration loaded = Assert.Single(SaveAndReadBack(clip));
            Assert.Equal(0, loaded.Outpoint);
            Assert.Equal(10.5, loaded.ClipDuration);
        }

        [Fact]
        public void EngineOutputConfigurationReachesTheUiWithIdAndLabelApart()
        {
            // TcModel's Configuration("Network.Output.configuration") is a RootViewModel over this VmStateData;
            // TCHDCommand keys outputs by Id (the netout label, "MIX 1"), the output config row titles come from
            // Label (the user's name for it) or "MIX n" when it is empty.
            string name = "t2.Network.Output.configuration." + Guid.NewGuid().ToString("N");
            using (var ui = new VmStateData<NetOut.Builder>(name))
            using (var engine = new StateData<NetOut.Builder>(name, NetOut.CreateBuilder()))
            {
                engine.GetData().OutputsList.Add(NetOut.Types.output_type.CreateBuilder().SetId("MIX 1").SetLabel("Studio feed").SetEnabled(true).SetPort(5961).Build());
                engine.GetData().OutputsList.Add(NetOut.Types.output_type.CreateBuilder().SetId("MIX 2").SetEnabled(false).Build());
                Assert.True(engine.ChangedAndSync());

                Assert.True(ui.Sync());
                var outputs = ((NetOut.Builder)ui.GetBuilder()).OutputsList;
                Assert.Equal(new[] { "MIX 1", "MIX 2" }, outputs.Select(o => o.Id));
                Assert.Equal("Studio feed", outputs[0].Label);
                Assert.Equal(5961, outputs[0].Port);
                Assert.True(outputs[0].Enabled);
                Assert.False(outputs[1].HasLabel);
                Assert.False(outputs[1].Enabled);
            }
        }
    }
}
