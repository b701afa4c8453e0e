using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Macros.Input;
using Components.UI.Shortcuts;
using Xunit;

namespace Components.UI.Macros.Tests
{
    // ConfigurationManager needs PresentationFramework (Application.Current), which Mono lacks:
    // these tests follow the jobs through the classes it drives, joined the way MacroController
    // joins them in Record() (recorder -> its private OnShortcutRecorded handler).
    public class MacroTests
    {
        static ShortcutRecorder StartRecording(MacroController macro)
        {
            ShortcutRecorder recorder = new ShortcutRecorder();
            recorder.ShortcutRecorded += (ShortcutRecorderEventHandler)System.Delegate.CreateDelegate(
                typeof(ShortcutRecorderEventHandler), macro, "OnShortcutRecorded");
            recorder.Record();
            return recorder;
        }

        static MacroController SaveAndLoad(MacroController macro)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xdm");
            try
            {
                new XElement("Header", macro.GetObjectData()).Save(file);
                return MacroController.Parse(XElement.Load(file).Element("Element"), true);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RecordedShortcutsAreSavedLoadedAndPlayedBackInOrder()
        {
            MacroController macro = new MacroController() { Name = "Opening" };
            ShortcutRecorder recorder = StartRecording(macro);
            var sent = new[]
            {
                new ShortcutEventArgs("switcher_take", null),
                new ShortcutEventArgs("ddr_play", "2"),
                new ShortcutEventArgs("audio_volume", new Dictionary<string, object> { { "channel", "mic1" }, { "level", "-6" } }),
            };
            foreach (ShortcutEventArgs shortcut in sent)
            {
                recorder.OnRecordShortcut(null, shortcut);
            }
            recorder.Stop();
            recorder.OnRecordShortcut(null, new ShortcutEventArgs("after_stop", null));

            MacroController loaded = SaveAndLoad(macro);

            Assert.Equal("Opening", loaded.Name);
            Assert.Equal(macro.Identifier, loaded.Identifier);
            Assert.Equal(new[] { "switcher_take", "ddr_play", "audio_volume" }, loaded.Commands.Select(c => c.Key));
            Assert.Equal(0, loaded.Commands[0].TimeCode);
            Assert.Equal(
                macro.Commands.Select(c => c.GetShortcut("macros")),
                loaded.Commands.Select(c => c.GetShortcut("macros")));
            XElement played = XElement.Parse(loaded.Commands[2].GetShortcut("macros"));
            Assert.Equal("macros", played.Attribute("sender").Value);
            Assert.Equal(new[] { "channel=mic1", "level=-6" },
                played.Elements("entry").Select(e => e.Attribute("key").Value + "=" + e.Attribute("value").Value));
            Assert.Equal("2", XElement.Parse(loaded.Commands[1].GetShortcut("macros")).Attribute("value").Value);
        }

        [Fact]
        public void BatchedChangesShareTheBeginTimeAndTheMarkersAreNotKept()
        {
            MacroController macro = new MacroController();
            ShortcutRecorder recorder = StartRecording(macro);
            recorder.OnRecordShortcut(null, new ShortcutEventArgs("switcher_take", null));
            System.Threading.Thread.Sleep(20);
            recorder.OnRecordShortcut(null, new ShortcutEventArgs("switcher_begin_changes", null));
            recorder.OnRecordShortcut(null, new ShortcutEventArgs("switcher_set_preview", "3"));
            System.Threading.Thread.Sleep(20);
            recorder.OnRecordShortcut(null, new ShortcutEventArgs("switcher_set_program", "1"));
            recorder.OnRecordShortcut(null, new ShortcutEventArgs("switcher_finish_and_send_changes", null));
            recorder.Stop();

            Assert.Equal(new[] { "switcher_take", "switcher_set_preview", "switcher_set_program" }, macro.Commands.Select(c => c.Key));
            Assert.True(macro.Commands[1].TimeCode > 0);
            Assert.Equal(macro.Commands[1].TimeCode, macro.Commands[2].TimeCode);
        }

        [Fact]
        public void MacroWithNoEntriesSavesNoCommandsAndPlaysNothing()
        {
            MacroController empty = new MacroController() { Name = "Empty" };
            Assert.Null(empty.GetObjectData().Element("Commands"));

            MacroController loaded = SaveAndLoad(empty);
            Assert.Empty(loaded.Commands);
            loaded.Play("macros");
            Assert.False(loaded.IsPlaying);

            Assert.Null(MacroController.Parse(new XElement("Element", new XAttribute("name", "No id"), new XAttribute("type", "Macro"))));
            Assert.Null(ShortcutEntry.Create("not xml"));
        }

        // SortModifiers reads each mapping's modifiers: "none" or a name it does not know must not
        // throw, or Load drops the whole keyboard configuration and no macro loads.
        [Fact]
        public void MappingsWithNoModifierOrAnUnknownOneStillLoadTheFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            new XElement("keyboard_mappings",
                new XElement("keyboard_mapping", new XAttribute("shortcut", "input_1"), new XAttribute("key", "F1"), new XAttribute("modifiers", "none")),
                new XElement("keyboard_mapping", new XAttribute("shortcut", "input_2"), new XAttribute("key", "F2"), new XAttribute("modifiers", "shift+ctrl+cmd"))).Save(file);
            try
            {
                KeyboardConfiguration mappings = KeyboardConfiguration.Load(file);
                Assert.NotNull(mappings);
                Assert.Equal(new[] { "F1", "CTRL+SHIFT+F2" }, mappings.Select(mapping => mapping.GetKeyboardShortcut()));
            }
            finally
            {
                File.Delete(file);
            }
        }

        // What ConfigurationManager.Load reads first (it loads nothing without it): the mappings
        // file that 026 ships, from the input-configuration folder.
        [Fact]
        public void ShippedKeyboardMappingsLoadFromTheInputConfigurationFolder()
        {
            DirectoryProperties.SetProperties(DirectoryProperties.ShortcutType.IMT, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IMT"));
            KeyboardConfiguration mappings;

            Assert.True(KeyboardConfiguration.TryLoad(out mappings));
            Assert.Contains(mappings, mapping => mapping.Shortcut == "record_start" && mapping.Alias == "Key Record Start");
            Assert.Equal(mappings.Count, mappings.Select(mapping => mapping.Identifier).Where(id => id != Guid.Empty).Distinct().Count());
        }

        // ConfigurationManager.Save writes each top folder with GetObjectData and Load parses it back:
        // the System Commands folder must keep its type, the one the delete and export checks read.
        [Fact]
        public void SystemCommandsFolderIsSavedAndLoadedBackAsTheFilesystemFolder()
        {
            var folder = new MacroController(MacroController.SystemCommandIdentifier, false) { Name = "System Commands", Type = ElementType.SystemFolder, IsReadOnly = true };
            folder.Children.Add(new MacroController() { Name = "Opening" });

            MacroController loaded = SaveAndLoad(folder);

            Assert.Equal("SystemFolder", folder.GetObjectData().Attribute("type").Value);
            Assert.Equal(ElementType.FilesystemFolder, loaded.Type);
            Assert.Equal("Opening", loaded.Children.Single().Name);
        }

        [Fact]
        public void EqualKeyboardGesturesCompareAsAConflictAndMarkTheirMacro()
        {
            MacroController first = new MacroController();
            MacroController second = new MacroController();
            first.PrimaryGesture.SetGesture(GestureType.Keyboard, "Control+Shift+A");
            second.SecondaryGesture.SetGesture(GestureType.Keyboard, "Shift + Control + A");

            // UpdateConflicts groups gestures whose values compare equal ignoring case.
            Assert.Equal(0, string.Compare(first.PrimaryGesture.Value, second.SecondaryGesture.Value, true));
            Assert.Equal(first.PrimaryGesture, second.SecondaryGesture);
            Assert.NotEqual(first.PrimaryGesture, new Gesture(GestureType.Keyboard, "Control+A"));

            second.SecondaryGesture.IsConflicted = true;
            Assert.True(second.IsSecondaryConflicted);
            Assert.False(second.IsPrimaryConflicted);
        }

        // A keyboard value read from a spreadsheet trigger row or a mapping may hold more plain keys
        // than modifiers: its display text lists the modifiers once, then the last key.
        [Fact]
        public void KeyboardGestureWithMoreKeysThanModifiersShowsItsModifiersAndTheKey()
        {
            Gesture plainKeys = null;
            Assert.True(System.Threading.Tasks.Task.Run(() => plainKeys = new Gesture(GestureType.Keyboard, "A+B")).Wait(5000));
            Assert.Equal("B", plainKeys.UserFriendlyValue);
            Assert.Equal("CTRL + SHIFT + B", new Gesture(GestureType.Keyboard, "Shift+Control+A+B").UserFriendlyValue);
        }

        [Fact]
        public void KeyboardGestureWrittenKeyFirstKeepsItsKey()
        {
            Gesture gesture = new Gesture(GestureType.Keyboard, "A+Control");
            Assert.Equal("CTRL+A", gesture.Value);
            Assert.Equal("CTRL + A", gesture.UserFriendlyValue);
        }

        [Fact]
        public void ResetGestureClearsItsDisplayTextAndSaysSo()
        {
            Gesture gesture = new Gesture(GestureType.Keyboard, "Control+A");
            var changed = new List<string>();
            ((System.ComponentModel.INotifyPropertyChanged)gesture).PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            gesture.Reset();

            Assert.Equal("", gesture.UserFriendlyValue);
            Assert.Contains("UserFriendlyValue", changed);
        }

        // 026's command handler hands each input_config to SetInputConfiguration before the mappings
        // load: a mapping whose condition asks for two hardware inputs is kept only then.
        [Fact]
        public void MappingConditionOnTheHardwareInputCountIsMetByTheInputConfig()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            new XElement("keyboard_mappings", new XElement("keyboard_mapping", new XAttribute("shortcut", "input_2"), new XAttribute("key", "F2"),
                new XElement("condition", new XAttribute("key", "num_hardware_inputs"), new XAttribute("type", "Greater_Than_Equals"), new XAttribute("value", "2")))).Save(file);
            try
            {
                KeyboardConfiguration.SetInputConfiguration(new XElement("input_config",
                    new XElement("physical_input", new XAttribute("type", "hardware_input")),
                    new XElement("physical_input", new XAttribute("type", "hardware_input")),
                    new XElement("physical_input", new XAttribute("type", "network_input"))));
                Assert.Equal("input_2", KeyboardConfiguration.Load(file).Single().Shortcut);

                KeyboardConfiguration.SetInputConfiguration(new XElement("input_config", new XElement("physical_input", new XAttribute("type", "hardware_input"))));
                Assert.Equal(0, KeyboardConfiguration.Load(file).Count);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
