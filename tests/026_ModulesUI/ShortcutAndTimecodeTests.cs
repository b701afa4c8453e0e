using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Components.UI.Config;
using FrameWork.Communication4.CLR;
using FrameWork.Data.WebServer;
using Modules.UI;
using Xunit;

namespace Modules.UI.Tests
{
    // Under Mono the surface chain stops short of its ends: ShortcutTranslator's constructor runs
    // ProductSurfaceDelegate's static constructor, whose lambda class holds a PresentationFramework
    // delegate type; Shortcuts.InitShortcuts names MessageBox, so 038's Shortcuts initializes only where
    // a test points PresentationFramework at stand-ins (038's ShortcutsFileTests; here DelegateDispatchTests,
    // whose filter takes every shortcut), and TriggerShortcut returns false; TimecodeServer has a field of 018's TimeClient, a
    // FrameworkElement. What runs is the step the dispatch rests on: a 026 delegate choosing, from
    // its "<prefix>_delegate_flags" bitmask, the targets it renames a surface shortcut to.
    [Collection("SessionHandler")]
    public class ShortcutAndTimecodeTests
    {
        // The session TCHDLive opens at start (TCHDLive.Constructor.xaml.cs: SessionHandler.InitSessionHandler), holding
        // the delegate flags saved at the last exit.
        static void OpenSession(params XAttribute[] savedDelegateFlags)
        {
            string dir = Path.Combine(Path.GetTempPath(), "t026_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "s"));
            new XElement("session", new XAttribute("name", "s"), new XElement("delegates", savedDelegateFlags))
                .Save(Path.Combine(dir, "s", "s.session"));
            SessionHandler.GetSessionHandler().InitSessionHandler(dir, "s", "");
        }

        // auxbus_select from a surface goes to each selected bus (fx, auxout, overlay0, overlay1):
        // bit i of auxbus_delegate_flags selects bus i.
        [Fact]
        public void AuxBusDelegateTargetsFollowTheSurfaceFlags()
        {
            OpenSession(new XAttribute("auxbus_delegate_flags", "10"));
            var aux = new AuxBusDelegate();
            Assert.Equal(new[] { "auxout", "overlay1" }, aux.SelectedPrefixes.ToArray());

            aux.SelectDelegateFlags(1);
            Assert.Equal(new[] { "fx" }, aux.SelectedPrefixes.ToArray());
            // Zero names no bus and keeps the selection.
            aux.SelectDelegateFlags(0);
            Assert.Equal(new[] { "fx" }, aux.SelectedPrefixes.ToArray());

            // Nothing saved: the first bus.
            OpenSession();
            Assert.Equal(new[] { "fx" }, new AuxBusDelegate().SelectedPrefixes.ToArray());
        }

        // The PTZ delegate drives one of the first eight camera inputs alone; inputs 9 and up may be
        // driven together.
        [Fact]
        public void PtzDelegateDrivesOneOfTheFirstEightInputsAlone()
        {
            OpenSession();
            using (var ptz = new PtzDelegate("ptzs"))
            {
                ptz.SelectDelegateFlags((1 << 8) | (1 << 9));
                Assert.Equal(new[] { "ptz_input9", "ptz_input10" }, ptz.SelectedPrefixes.ToArray());

                ptz.SelectDelegateFlags(0x3);
                Assert.Equal(new[] { "ptz_input1" }, ptz.SelectedPrefixes.ToArray());

                ptz.SelectDelegateFlags((1 << 1) | (1 << 9));
                Assert.Equal(new[] { "ptz_input2" }, ptz.SelectedPrefixes.ToArray());
            }
        }

        // The pages the window and its timecode server publish (tally, DDR timecode) go into the page
        // dictionary that TCHDLive creates and the web server reads: one entry a page, with its latest content.
        [Fact]
        public void WebPagesReachTheWebServerOneEntryAPage()
        {
            string name = "t026.page_dictionary." + Guid.NewGuid().ToString("N");
            using (var pages = new Framework.UI.Video.WebServer.PageDictionary(name))
            using (var server = new StateData<dictionary.Builder>(name, dictionary.CreateBuilder()))
            {
                pages.UpdatePage("tally", "<tally a=\"1\"/>");
                pages.UpdatePage("ddr_timecode", "<timecode/>");
                pages.UpdatePage("tally", "<tally a=\"2\"/>");
                Assert.True(server.Sync());
                Assert.Equal(new[] { "tally", "ddr_timecode" }, server.GetData().PagesList.Select(p => p.Url));
                Assert.Equal("<tally a=\"2\"/>", server.GetData().PagesList[0].Content);
            }
        }
    }
}
