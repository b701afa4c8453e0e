using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Components.UI.Shortcuts;
using FrameWork.Communication3.CLR;
using Xunit;

// Shortcuts.InitShortcuts names MessageBox (for a missing file) and the threads it starts name Application, both in
// PresentationFramework, which Mono lacks: the test points the loader at these types so that Mono compiles the
// registry's own methods. No step of the test reaches them.
namespace System.Windows
{
    public enum MessageBoxResult { None }
    public static class MessageBox { public static MessageBoxResult Show(string text) { return MessageBoxResult.None; } }
    public class Application : Threading.DispatcherObject
    {
        public static Application Current { get { return null; } }
        public Collections.IDictionary Properties { get { return null; } }
    }
}

namespace Components.UI.Shortcuts.Tests
{
    public class ShortcutsFileTests
    {
        // As at 026's start: the parts attach before the launcher's shortcuts file is loaded (Record, TAKE through the
        // main transition delegate to the background keyer, a DDR's Play, a player's and a frame buffer's title text
        // edit, Stream); each handler reaches its pair. A name the file does not list has no pair: its handler is
        // dropped and its state refused.
        [Fact]
        public void TheLaunchersShortcutsFileHoldsTheNamesTheJobsAttachTo()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) => e.Name.StartsWith("PresentationFramework,") ? typeof(ShortcutsFileTests).Assembly : null;
            LoadAndTrigger();
        }

        private static void LoadAndTrigger()
        {
            string[] jobs = { "record_start", "record_stop", "main_take", "main_background_take", "switcher_begin_changes", "ddr1_play", "gfx1_title_set_line_property", "bfr1_title_set_line_property", "streaming_toggle" };
            var reached = new List<string>();
            Shortcuts shortcuts = Shortcuts.GetShortcuts();
            foreach (string name in jobs)
                shortcuts.AttachToShortcut(name, (s, e) => reached.Add(e.ShortcutName));
            shortcuts.AttachToShortcut("no_such_shortcut", (s, e) => reached.Add(e.ShortcutName));

            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "launcher", "shortcuts.xml");
            string input = "Test" + Guid.NewGuid().ToString("N") + "|shortcuts:response";
            shortcuts.InitShortcuts(input, "surface:command", file);

            foreach (string name in jobs)
                Assert.True(shortcuts.FindShortcutHandlerPair(name)?.TriggerShortcut(new ShortcutEventArgs(name, null)) == true, name);
            Assert.Equal(jobs, reached);
            Assert.Null(shortcuts.FindShortcutHandlerPair("no_such_shortcut"));
            Assert.False(shortcuts.SetState("no_such_shortcut", true));
            Assert.True(shortcuts.SetState("record_toggle", 1));

            // The types the code reads: the T-bar value the switcher casts to double, the bool state the start negates.
            Assert.Equal(typeof(double), shortcuts.FindShortcutHandlerPair("main_background_value").Properties.ShortcutType.Type);
            Assert.Equal(false, shortcuts.GetState("virtualinputs_me_preview_current"));

            // A macro's Play sends its recorded values as text over the bus (034 MacroController.Send); the file's
            // shortcut_type gives them the type their handlers read: publishing's bool, an input's audio trim double.
            // A filter, as the programs add them, sees each at the registry's entry; it keeps them from the dispatch onto
            // the UI thread, whose Dispatcher.Invoke(Action) Mono's WindowsBase lacks.
            var played = new Played();
            shortcuts.AddFilter(played);
            using (var xml = new Xml("<shortcuts sender=\"macros\"><shortcut sender=\"macros\" name=\"toggle_publishing\" value=\"True\" />"
                + "<shortcut sender=\"macros\" name=\"input1_audio_trim_left\" value=\"-6.5\" /></shortcuts>"))
                Assert.True(xml.Send(input, 500));
            Assert.True(played.Both.Wait(10000));
            Assert.Equal(true, played.Values["toggle_publishing"]);
            Assert.Equal(-6.5, played.Values["input1_audio_trim_left"]);
            shortcuts.RemoveFilterType(typeof(Played));
        }

        private class Played : Filter
        {
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            public readonly CountdownEvent Both = new CountdownEvent(2);

            public override ShortcutEventArgs FilterShortcut(ShortcutEventArgs args)
            {
                if (args.ShortcutName == "toggle_publishing" || args.ShortcutName == "input1_audio_trim_left")
                {
                    Values[args.ShortcutName] = args.Value;
                    Both.Signal();
                }
                args.Handled = true;
                return args;
            }
        }
    }
}
