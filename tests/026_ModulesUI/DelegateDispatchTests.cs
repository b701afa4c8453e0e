using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Shortcuts;
using Xunit;

// Shortcuts.InitShortcuts names MessageBox and its server's threads name Application, both in PresentationFramework,
// which Mono lacks: as in 038's ShortcutsFileTests the loader is pointed at these types. Application.Current is null,
// so nothing is dispatched onto a UI thread.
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

namespace Modules.UI.Tests
{
    // A surface shortcut reaches a 026 delegate's DelegateShortcut (the handler Delegate.Init attaches to it), which
    // sends it on to each selected target; the registry is initialized with the states the delegate reads, and every
    // shortcut sent is taken at the registry's entry, where the filters see it.
    [Collection("SessionHandler")]
    public class DelegateDispatchTests
    {
        static readonly MethodInfo DelegateShortcut = typeof(Components.UI.Shortcuts.Delegate).GetMethod("DelegateShortcut", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly List<string> Sent = new List<string>();

        // Stays for the process: every shortcut is taken here, as before init, so no other test reaches the dispatch.
        private class Taken : Filter
        {
            public override ShortcutEventArgs FilterShortcut(ShortcutEventArgs args)
            {
                lock (Sent)
                    Sent.Add(args.ShortcutName + "=" + args.Value);
                args.Handled = true;
                return args;
            }
        }

        static DelegateDispatchTests()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) => e.Name.StartsWith("PresentationFramework,") ? typeof(DelegateDispatchTests).Assembly : null;
            string file = Path.Combine(Path.GetTempPath(), "t026_shortcuts_" + Guid.NewGuid().ToString("N") + ".xml");
            new XElement("shortcuts", new XElement("shortcut", new XAttribute("name", "v1_a_select_color_group")),
                new XElement("shortcut", new XAttribute("name", "v1_c_select_color_group")),
                new XElement("shortcut", new XAttribute("name", "surface_disconnected"))).Save(file);
            Shortcuts.GetShortcuts().AddFilter(new Taken());
            Shortcuts.GetShortcuts().InitShortcuts("Test" + Guid.NewGuid().ToString("N") + "|shortcuts:response", "surface:command", file);
        }

        static string[] Dispatch(Components.UI.Shortcuts.Delegate target, string shortcut, object value)
        {
            lock (Sent)
                Sent.Clear();
            DelegateShortcut.Invoke(target, new object[] { null, new ShortcutEventArgs(shortcut, value) });
            lock (Sent)
                return Sent.ToArray();
        }

        static void OpenSession(XAttribute savedDelegateFlags)
        {
            string dir = Path.Combine(Path.GetTempPath(), "t026_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "s"));
            new XElement("session", new XAttribute("name", "s"), new XElement("delegates", savedDelegateFlags))
                .Save(Path.Combine(dir, "s", "s.session"));
            SessionHandler.GetSessionHandler().InitSessionHandler(dir, "s", "");
        }

        // Choosing the colour group a row already has clears that row (-1); the other selected rows get the group.
        [Fact]
        public void RowToggleColourGroupClearsOnlyTheRowThatHasIt()
        {
            OpenSession(new XAttribute("v1_rowtoggle_ac_delegate_flags", "3"));
            var rows = new RowToggleDelegate("v1_rowtoggle_ac", new[] { "_a", "_c" }, "_rowtoggle_ac");
            Assert.Equal(new[] { "v1_a", "v1_c" }, rows.SelectedPrefixes.ToArray());
            Assert.True(Shortcuts.GetShortcuts().SetState("v1_a_select_color_group", 2));
            Assert.True(Shortcuts.GetShortcuts().SetState("v1_c_select_color_group", 0));

            Assert.Equal(new[] { "switcher_begin_changes=", "v1_a_select_color_group=-1", "v1_c_select_color_group=2", "switcher_finish_and_send_changes=" },
                Dispatch(rows, "v1_rowtoggle_ac_select_color_group", 2));
        }

        // An overlay take or auto from the surface goes once to each selected bus.
        [Fact]
        public void Swit45OverlayTakeReachesEachSelectedBusOnce()
        {
            OpenSession(new XAttribute("swit45_delegate_flags", "3"));
            var swit45 = new Swit45Delegate();
            Assert.Equal(new[] { "main", "v1" }, swit45.SelectedPrefixes.ToArray());

            Assert.Equal(new[] { "main_overlay_take=", "v1_overlay_take=" }, Dispatch(swit45, "swit45_overlay_take", null));
            Assert.Equal(new[] { "main_overlay_auto=", "v1_overlay_auto=" }, Dispatch(swit45, "swit45_overlay_auto", null));
        }

        // Picking one bus by index (as a rotary step does) tells the handlers which buses were selected before.
        [Fact]
        public void SelectingByIndexHandsHandlersTheSelectionBefore()
        {
            OpenSession(new XAttribute("swit45_delegate_flags", "3"));
            var swit45 = new Swit45Delegate();
            DelegateSelectionChangedArgs seen = null;
            swit45.SelectionChanged += (s, e) => seen = e;

            swit45.SelectDelegate(0);
            Assert.Equal(new[] { "main", "v1" }, seen.OldSelection.Select(o => o.Prefix).ToArray());
            Assert.Equal(new[] { "main" }, seen.NewSelection.Select(o => o.Prefix).ToArray());
        }

        static IEnumerable<object> SurfaceDisconnectedHandlers()
        {
            var handlers = (System.Delegate)typeof(ShortcutHandlerPair).GetField("Handler", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(Shortcuts.GetShortcuts().FindShortcutHandlerPair("surface_disconnected"));
            return handlers == null ? new object[0] : handlers.GetInvocationList().Select(h => h.Target);
        }

        // A disposed joystick delegate is detached from the surface shortcuts, so a disconnect no longer reaches it.
        [Fact]
        public void DisposedJoystickDelegateLeavesTheSurfaceShortcuts()
        {
            OpenSession(new XAttribute("joystick_delegate_flags", "2"));
            var joystick = new JoystickDelegate();
            Assert.Contains(joystick, SurfaceDisconnectedHandlers());
            joystick.Dispose();
            Assert.DoesNotContain(joystick, SurfaceDisconnectedHandlers());
        }
    }
}
