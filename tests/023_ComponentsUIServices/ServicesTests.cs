using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Linq;
using Components.UI.Services.Entities;
using Components.UI.Services.Interfaces.Constants;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Services.Services;
using Components.UI.Shortcuts;
using FrameWork.Communication3.CLR;
using Xunit;

namespace Components.UI.Services.Tests
{
    // ViewStateService's constructor hooks System.Windows.Application (PresentationFramework, not in
    // Mono) and Shortcuts.InitShortcuts starts threads that read it too: these tests follow the jobs
    // through the classes they rest on.
    public class ServicesTests
    {
        class Requester : IViewStateRequester
        {
            public IViewStateRequester ParentViewStateRequester { get; set; }
            public string ViewStateElementName { get; set; }
            public IViewStateRequester[] ViewStateRequesterChildren { get { return null; } }
            public IViewStateElement ViewState { get; set; }
            public void ViewStateInitializeBegin() { }
            public void ViewStateInitializeEnd() { }
        }

        class Provider : IShortcutProvider
        {
            public IShortcutsService ShortcutsService { get; set; }
            public IShortcutProvider ParentShortcutsProvider { get; set; }
            public string ShortcutPrefix { get; set; }
            public IShortcutProvider[] ShortcutProviderChildren { get; set; }
            public ICommand[] Commands { get; set; }
            public void ShortcutsRegisterBegin() { }
            public void ShortcutsRegisterEnd() { }
        }

        class Handler : CommunicationsServerInterface
        {
            public readonly BlockingCollection<string> Received = new BlockingCollection<string>();
            public override void ProcessXml(Xml p_msg) { Received.Add(p_msg.GetDataString()); }
        }

        // The view state tree the program builds over its saved XML (ViewStateService.ViewStateRoot).
        static IViewStateElement Root(ViewStateService service, XElement xml)
        {
            Type type = typeof(ViewStateService).Assembly.GetType("Components.UI.Services.Entities.ViewStateElement");
            return (IViewStateElement)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { service, xml }, null);
        }

        [Fact]
        public void ViewStateOfAnElementIsSavedAndRestored()
        {
            var service = (ViewStateService)FormatterServices.GetUninitializedObject(typeof(ViewStateService));
            var saved = new XElement("viewState");
            var mixer = new Requester { ViewState = Root(service, saved).GetChild("mixer", true) };
            service.SetValue(mixer, typeof(int), "volume", false, false, 7);
            service.SetValue(mixer, typeof(List<string>), "presets", false, true, new List<string> { "Wide", "Close" });
            Assert.True(service.IsDirty);

            var restored = new Requester { ViewState = Root(service, XElement.Parse(saved.ToString())).GetChild("mixer", false) };
            object volume, presets, missing;
            Assert.True(service.GetValue(restored, typeof(int), "volume", false, false, out volume));
            Assert.Equal(7, volume);
            Assert.True(service.GetValue(restored, typeof(List<string>), "presets", false, true, out presets));
            Assert.Equal(new[] { "Wide", "Close" }, (List<string>)presets);
            Assert.False(service.GetValue(restored, typeof(int), "pan", false, false, out missing));
        }

        [Fact]
        public void ShortcutIsTranslatedAndItsStateReachesTheProvidersCommand()
        {
            var service = new ShortcutsService(new Shortcuts.Shortcuts());
            var states = new List<ICommandState>();
            var rec = new Provider { ShortcutPrefix = "rec", ShortcutProviderChildren = new IShortcutProvider[0] };
            rec.Commands = new ICommand[] { new Command(rec, "start", s => { }, states.Add, false) };
            var main = new Provider { ShortcutPrefix = "main", Commands = new ICommand[0], ShortcutProviderChildren = new IShortcutProvider[] { rec } };
            service.RegisterProvider(main, true);
            Assert.Same(service, rec.ShortcutsService);
            Assert.Equal("main_rec", service.GetShortcutName(rec));

            var translator = new ShortcutTranslator(service);
            Assert.Equal("main_background_select_index", translator.FilterShortcut(new ShortcutEventArgs("main_set_mix_effect_bin_index", 2)).ShortcutName);
            Assert.Equal("main_rec_stop", translator.FilterShortcut(new ShortcutEventArgs("main_rec_stop", null)).ShortcutName);

            translator.FilterState(new FeedbackEventArgs { ShortcutName = "main_rec_start", Value = true, SenderName = "surface" });
            translator.FilterState(new FeedbackEventArgs { ShortcutName = "main_rec_pause", Value = true });
            Assert.Single(states);
            Assert.Equal("main_rec_start", states[0].CommandName);
            Assert.Equal("surface", states[0].SenderName);
            Assert.Equal(true, states[0].Value);
        }

        [Fact]
        public void ConnectionsServiceIsHandedToThoseWaitingAndFindsItsSources()
        {
            IConnectionsService handed = null;
            ServiceResolver.AddServiceNotifier<IConnectionsService>(s => handed = s);
            var cameras = new SourceCategory("Cameras");
            var cam = new Source("Cam 1", cameras, SourceUsage.Video | SourceUsage.Audio);
            cameras.Sources = new ISource[] { cam };
            var port = new HardwarePort("SDI 1");
            ServiceResolver.Register<IConnectionsService>(new ConnectionsService(new ISource[] { cam }, new[] { cameras }, new[] { port }, null));
            try
            {
                Assert.NotNull(handed);
                Assert.Same(handed, ServiceResolver.ResolveService<IConnectionsService>());
                Assert.Same(cam, Array.Find(handed.SourceCategories[0].Sources, x => x.Title == "Cam 1"));
                Assert.Same(port, handed.HardwarePorts[0]);
            }
            finally
            {
                ServiceResolver.Unregister<IConnectionsService>();
            }
            Assert.Null(ServiceResolver.ResolveService<IConnectionsService>());
        }

        [Fact]
        public void ThirdPartyClientGetsOnlyTheEventsItAddedItselfFor()
        {
            string client = "test|FC3Client" + Guid.NewGuid().ToString("N") + ":event";
            using (var handler = new Handler())
            using (new Server(client, handler))
            {
                var service = new FC3ThirdPartyService();
                using (var add = new Xml(new XElement("add_client", new XAttribute("name", client), new XAttribute("events", "Record_Start|capture_finish")).ToString()))
                    service.ProcessXml(add);

                service.NotifyRecordFinished(1, "a.avi", "a.wav");
                service.NotifyRecordStarted(2, "b.avi", "b.wav");
                string text;
                Assert.True(handler.Received.TryTake(out text, 5000));
                var ev = XElement.Parse(text);
                Assert.Equal("record_start", (string)ev.Attribute("name"));
                Assert.Equal("2", (string)ev.Attribute("record_module_index"));
                Assert.Equal("b.avi", (string)ev.Attribute("video_file_path"));
                Assert.False(handler.Received.TryTake(out text, 500));
            }
        }

        // A strip's labels as 026's surface delegate lays them on the control surface LCDs (column short names):
        // a label splits at its space into a 4-char top and bottom section; a leading space stays on the top row.
        [Fact]
        public void LcdLabelWithLeadingSpaceSplitsAtItsOwnSpace()
        {
            var panels = new ControlSurfaceLCDPanels(1, 1);
            panels.FillByStripFromList(1, new List<string> { " Cam 1", "DDR 1" });
            Assert.Equal(" Cam DDR  ", Row(panels, "PanelsPerStripTopText").Substring(0, 10));
            Assert.Equal("1    1    ", Row(panels, "PanelsPerStripBotText").Substring(0, 10));
        }

        static string Row(ControlSurfaceLCDPanels panels, string rows)
        {
            var field = typeof(ControlSurfaceLCDPanels).GetField(rows, BindingFlags.Instance | BindingFlags.NonPublic);
            return ((Dictionary<int, List<StringBuilder>>)field.GetValue(panels))[1][0].ToString();
        }
    }
}
