using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FrameWork.Communication4.CLR;
using Xunit;
using display_settings_ui = FrameWork.Data.Switcher.display_settings_ui;

namespace Framework.UI.Video.Tests
{
    // DisplaySettings, MasterTimecode and the input tally macros need WPF (Fc4Binding's
    // DependencyPropertyDescriptor, Application, the macro configuration) to be built, which Mono
    // lacks: these tests follow the data and the lists those view models rest on.
    public class ViewModelTests
    {
        [Fact]
        public void DisplaySettingsUiStoreCarriesScopesOutputBetweenClients()
        {
            string name = "test.display_ui" + Guid.NewGuid().ToString("N");
            using (StateData<display_settings_ui.Builder> ui = new StateData<display_settings_ui.Builder>(name, display_settings_ui.CreateBuilder()))
            using (StateData<display_settings_ui.Builder> other = new StateData<display_settings_ui.Builder>(name, display_settings_ui.CreateBuilder()))
            {
                ui.GetData().Scopes = display_settings_ui.Types.scopes_visual_type.CreateBuilder().SetOutputNum(2).Build();
                Assert.True(ui.ChangedAndSync());

                Assert.True(other.Sync());
                Assert.Equal(2, other.GetData().Scopes.OutputNum);
                other.GetData().Scopes = other.GetData().Scopes.ToBuilder().SetOutputNum(-1).Build();
                Assert.True(other.ChangedAndSync());

                Assert.True(ui.Sync());
                Assert.Equal(-1, ui.GetData().Scopes.OutputNum);
            }
        }

        [Fact]
        public void ThreadSafeListFilledAsViewModelDoesAndEnumeratedWhileChanging()
        {
            // ViewModel makes a list of the bound property's generic type and fills it through IList.
            Type listType = typeof(ThreadSafeList<int>).GetGenericTypeDefinition().MakeGenericType(typeof(float));
            IList list = (IList)Activator.CreateInstance(listType);
            Assert.Equal(0, list.Add(1f));
            list.Add(2f);
            list[1] = 3f;
            Assert.Equal(new[] { 1f, 3f }, (IEnumerable<float>)list);

            foreach (float level in (IEnumerable<float>)list)
                list.Add(level);
            Assert.Equal(4, list.Count);
            Assert.Throws<InvalidCastException>(() => list.Add("loud"));
        }

        [Fact]
        public void CroppingKeepsTheUsersFeatheringWhenSwitchedOffAndOnAgain()
        {
            Cropping crop = new Cropping(null, null);
            crop.IsUiEnabled = true;
            crop.UiFeathering = 0.25f;
            Assert.Equal(0.25f, crop.SmoothHorizontal);

            // Off zeroes the applied smoothing; back on applies the user's feathering again.
            crop.IsUiEnabled = false;
            Assert.Equal(0f, crop.SmoothVertical);
            crop.IsUiEnabled = true;
            Assert.Equal(0.25f, crop.UiFeathering);
            Assert.Equal(0.25f, crop.SmoothHorizontal);
            Assert.Equal(0.25f, crop.SmoothVertical);
        }

        [Fact]
        public void EqGainIsWrittenWithAPointOnACommaLocale()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Framework.UI.Video.AudioMixer.Eq eq = new Framework.UI.Video.AudioMixer.Eq(null, null);
                eq.Bands = new ThreadSafeObservableCollection<float> { 0.5f, -2f };
                Assert.Equal(new[] { "0.500", "-2.000" }, eq.GetXmlElements().Select(e => (string)e.Attribute("gain")));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TallyTriggersPrintTheNamesTheirShortcutsAreMadeOf()
        {
            // The inputs attach and match "<prefix>_state_change_<trigger>_enabled" (and the on and off
            // macro shortcuts) by the trigger's printed name: each value must print its own name.
            Assert.Equal(new[] { "pgm_row", "program_tally", "prev_row", "preview_tally", "me_row_a", "me_any_row", "dsk", "key" },
                Enum.GetValues(typeof(InputTallyMacros.InputTallyMacrosTriggers)).Cast<InputTallyMacros.InputTallyMacrosTriggers>().Select(t => t.ToString().ToLower()));
        }
    }
}
