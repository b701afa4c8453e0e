using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Components.UI.Shortcuts;
using Xunit;

namespace Components.UI.Shortcuts.Tests
{
    // Shortcuts.InitShortcuts starts ShortcutsServer's threads, whose code reads System.Windows.Application
    // (PresentationFramework, not in Mono): it runs here only where a test points that assembly at stand-ins, as
    // ShortcutsFileTests does; these tests follow the dispatch through the classes it rests on.
    public class ShortcutsTests
    {
        private static ShortcutProperties Threaded()
        {
            return new ShortcutProperties { SupportsLogging = true, DefaultProcessing = ShortcutProcessing.Threaded };
        }

        [Fact]
        public void TriggeredShortcutReachesTheAttachedHandlerWithItsParameters()
        {
            var pair = new ShortcutHandlerPair("ddr1_play", Threaded());
            ShortcutEventArgs received = null;
            pair.AttachToShortcut((s, e) => received = e);

            var args = new ShortcutEventArgs("ddr1_play", null) { SenderName = "surface" };
            args.SetValue("speed", 2);

            Assert.True(pair.TriggerShortcut(args));
            Assert.Same(args, received);
            Assert.Equal(2, received.GetValue("speed"));
            Assert.True(received.HasValue("speed"));
            Assert.False(received.HasValue("clip"));
        }

        [Fact]
        public void ShortcutsTriggeredFromTheirHandlersStopAtTheNestingLimit()
        {
            var pair = new ShortcutHandlerPair("loop", Threaded());
            int calls = 0;
            pair.AttachToShortcut((s, e) => { calls++; pair.TriggerShortcut(e); });

            Assert.True(pair.TriggerShortcut(new ShortcutEventArgs("loop", null)));
            Assert.Equal(ShortcutHandlerPair.MaxTriggerSyncs, calls);
            Assert.Equal(0, ShortcutHandlerPair.SyncCount);
        }

        [Fact]
        public void StateTagsForSurfacesCarryTypeValueAndDictionaryEntries()
        {
            var flag = XElement.Parse(ShortcutsServer.GenerateShortcutStateTag(new FeedbackEventArgs { ShortcutName = "record", Value = true, SenderName = "ui" }));
            Assert.Equal("true", (string)flag.Attribute("value"));
            Assert.Equal("bool", (string)flag.Attribute("type"));
            Assert.Equal("ui", (string)flag.Attribute("sender"));

            var dict = XElement.Parse(ShortcutsServer.GenerateShortcutStateTag(new FeedbackEventArgs { ShortcutName = "tally", Value = new Dictionary<string, object> { { "input", 3 } } }));
            Assert.Equal("state_dictionary", (string)dict.Attribute("type"));
            Assert.Null(dict.Attribute("value"));
            Assert.Equal("3", (string)dict.Element("entry").Attribute("value"));

            Assert.Null(ShortcutsServer.GenerateShortcutStateTag(new FeedbackEventArgs { ShortcutName = "tally" }));
            Assert.Null(ShortcutsServer.GenerateShortcutStateTag(new FeedbackEventArgs { Value = 1 }));
        }

        // A dictionary state that adds a key is taken; a part that already matches the state changes nothing.
        [Fact]
        public void DictionaryStateTakesNewKeysAndIgnoresAMatchingPart()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) => e.Name.StartsWith("PresentationFramework,") ? typeof(ShortcutsTests).Assembly : null;
            var pair = new ShortcutHandlerPair("tally", Threaded());
            Assert.True(pair.UpdateState(new Dictionary<string, object> { { "input", 3 } }));
            Assert.True(pair.UpdateState(new Dictionary<string, object> { { "input", 3 }, { "on", true } }));
            Assert.False(pair.UpdateState(new Dictionary<string, object> { { "on", true } }));
            Assert.Equal(2, ((Dictionary<string, object>)pair.GetState()).Count);
        }

        [Fact]
        public void LoggerWritesShortcutsAndPausesButNoEmptyPause()
        {
            string path = Path.Combine(Path.GetTempPath(), "shortcuts-" + Guid.NewGuid().ToString("N"), "log.txt");
            var logger = new ShortcutsLogger(path);

            Assert.False(logger.LogSleep(0));
            Assert.True(logger.LogSleep(1500));
            Assert.True(logger.LogShortcut(new ShortcutEventArgs("ddr1_play", 2)));
            Assert.True(logger.LogShortcut(new ShortcutEventArgs("ddr1_stop", null)));

            Assert.Equal(new[] { "Sleep 1500", "ddr1_play 2", "ddr1_stop" }, File.ReadAllLines(path));
            Directory.Delete(Path.GetDirectoryName(path), true);
        }

        // A bare file name has no directory part: the line is still written, beside the program.
        [Fact]
        public void LoggerWritesToABareFileName()
        {
            string name = "shortcuts-" + Guid.NewGuid().ToString("N") + ".txt";
            Assert.True(new ShortcutsLogger(name).LogShortcut(new ShortcutEventArgs("ddr1_play", 2)));
            Assert.Equal(new[] { "ddr1_play 2" }, File.ReadAllLines(name));
            File.Delete(name);
        }

        [Fact]
        public void DelegatePrefixesMatchWholeOptionsAndReplaceOnlyTheFirst()
        {
            Assert.True("cat_frame_on".StartsWithPrefix("cat"));
            Assert.False("categories2_frame_on".StartsWithPrefix("cat"));
            Assert.Equal("ddr2_play_ddr", "ddr_play_ddr".ReplaceFirst("ddr", "ddr2"));
            Assert.Equal("play", "play".ReplaceFirst("ddr", "ddr2"));
        }
    }
}
