using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Components.UI.Switcher;
using Components.UI.Switcher.Entities;
using Components.UI.Switcher.Interfaces.Constants;
using Xunit;

namespace Modules.UI.Tests
{
    // Under Mono the lower tab pane (a UserControl) and 022's ColumnList don't load: the pane's tags are read from its
    // XAML, and the launcher's config goes through InputConfiguration as TCHDCommand hands it on; ColumnList makes a
    // DDR column of each ddr_simulatedinput (with its raw A and B sources) and the audio column of the sound bin.
    public class LowerTabPaneConfigTests
    {
        static readonly string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..");

        // SwitcherInputs' lists are static: the config is handed on once, as TCHDCommand does.
        static LowerTabPaneConfigTests()
        {
            XElement config = XElement.Load(Path.Combine(root, "launcher", "026.config.xml"));
            InputConfiguration.SetupInputConfig(config.Element("input_config"), config.Element("audiomixer_config"));
        }

        [Fact]
        public void EveryPlayerTheDefaultLowerTabPaneTagsIsAnInputOfTheLaunchersConfig()
        {
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            XElement pane = XElement.Load(Path.Combine(root, "026_ModulesUI", "src", "XdTwoDdrLowerTabPane.xaml"));
            // LowerTabPane.InitLowerTabPane: a tab's Tag names the DDR it holds, and that DDR's column.
            string[] players = pane.Descendants().Where(e => e.Name.LocalName == "OnyxLowerTabItem")
                .Select(tab => (string)tab.Attribute("Tag"))
                .Where(tag => pane.Descendants().Any(e => e.Name.LocalName == "DDR" && (string)e.Attribute(x + "Name") == tag)).ToArray();
            Assert.Equal(new[] { "DDR1", "GFX1", "Sound", "DDR2", "GFX2" }, players);

            foreach (string player in players.Where(p => p != "Sound"))
            {
                SimulatedInputSwitcher ddr = SwitcherInputs.GetSimulatedInputs().Single(s => s.InternalName == player);
                Assert.Equal("ddr_simulatedinput", ddr.Type);
                Assert.Single(ddr.ListOfAudioInputs);
                Assert.Equal(2, SwitcherInputs.GetPhysicalInputs().Count(p => p.Type == "ddr_raw" && p.InternalName.StartsWith(player + "_")));
            }
            Assert.Equal("audio", SwitcherInputs.GetSoundBins().Single(bin => bin.InternalName == "Sound").Type);
        }

        [Fact]
        public void TheMePanesAlwaysShownTabsAreTheLaunchersVirtualInputsThatItCountsAsInputs()
        {
            // MePane makes its M/E switcher pane (which takes the V1 view model) only when it counts ColumnType.Input
            // columns, and binds its V1..V4 tabs by their tags; ColumnList makes a "virtualinput" a VirtualInput column.
            Assert.Equal(ColumnType.VirtualInput, ColumnType.Input);
            XElement pane = XElement.Load(Path.Combine(root, "026_ModulesUI", "src", "MePane.xaml"));
            foreach (XElement tab in pane.Descendants().Where(e => e.Name.LocalName == "OnyxLowerTabItem").Take(4))
                Assert.Equal("virtualinput", SwitcherInputs.GetSimulatedInputs()
                    .Single(s => s.InternalName.Equals((string)tab.Attribute("Tag"), StringComparison.OrdinalIgnoreCase)).Type);
        }

        // Switcher.Construct reads these previews by name (the PREVIZ view model, the M/E panes' look-ahead preview and
        // the M/E they follow), their data type parsed from the column id; ProcessSourceChanges numbers the M/Es'
        // sources in column order, PREVIZ last.
        [Fact]
        public void ThePreviewsTheSwitcherReadsByNameAreInputsOfTheLaunchersConfigAfterTheMes()
        {
            var inputs = SwitcherInputs.GetSimulatedInputs().ToList();
            foreach (string name in new[] { "PREVIZ", "ME_PREVIEW", "ME_FOLLOW" })
            {
                int index = inputs.FindIndex(s => s.InternalName.ToUpper() == name);
                Assert.True(index > inputs.FindLastIndex(s => s.Type == "virtualinput"), name);
                Assert.Equal("previews", inputs[index].Type);
                Assert.Equal(name, Enum.Parse(typeof(eSimInpDataType), inputs[index].InternalName.ToUpper()).ToString());
            }
        }

        // FrameBufferBin takes the i-th FrameBuffer column (a "framebuffer" input) for each of the settings' buffers, and
        // ColumnList keeps the inputs' settings only up to the number of the last input it reads.
        [Fact]
        public void EachFrameBufferTheSettingsCountIsAnInputOfTheLaunchersConfigInRisingOrder()
        {
            Assert.InRange(Versioning.TotalFrmBfrs, 1, SwitcherInputs.GetPhysicalInputs().Count(p => p.Type == "framebuffer"));
            int[] numbers = SwitcherInputs.GetPhysicalInputs().Select(p => p.SwitcherInputNumber).ToArray();
            Assert.Equal(numbers.OrderBy(n => n), numbers);
        }

        // InitExternalSourceControllers makes a video input controller for each of the settings' num_video_inputs (an
        // input's column gets it by its number in OpenConfigPanel) and an audio one for each of num_audio_inputs, the
        // last two the DDRs'; AudioMixer4 hands an input stream the audio controller whose number is the stream's index.
        [Fact]
        public void TheSettingsExternalInputsAreTheHardwareInputsThenTheTwoDdrsByTheirMixerInputs()
        {
            int video = int.Parse(FrameWork.Versions.CLR.Access.Setting("/external_inputs/num_video_inputs"));
            int audio = int.Parse(FrameWork.Versions.CLR.Access.Setting("/external_inputs/num_audio_inputs"));
            var hardware = SwitcherInputs.GetPhysicalInputs().Where(p => p.Type == "hardware_input").ToArray();
            Assert.Equal(Enumerable.Range(0, video), hardware.Select(p => p.SwitcherInputNumber));
            Assert.Equal(Enumerable.Range(0, video), hardware.Select(p => p.ListOfAudioInputs.Single().index));
            Assert.Equal(new[] { audio - 2, audio - 1 }, new[] { "DDR1", "DDR2" }.Select(ddr =>
                SwitcherInputs.GetSimulatedInputs().Single(s => s.InternalName == ddr).ListOfAudioInputs.Single().index));
        }
    }
}
