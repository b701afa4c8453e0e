using System;
using System.Linq;
using Xunit;

namespace Components.UI.AudioMixer.Tests
{
    public class AudioMixerTests
    {
        [Fact]
        public void Probe()
        {
            var config = new AudioMixerConfiguration("Components.UI.Audiomixer4.test" + Guid.NewGuid().ToString("N"));
            Assert.NotNull(config.ActivePreset);
            config.ActivePreset.GrowToAtLeast("Inputs", 2);
            Assert.Equal(2, config.ActivePreset.Inputs.Count);
            var input = config.ActivePreset.Inputs[0];
            AudioConfigChangedEventArgs seen = null;
            input.InputChanged += (s, e) => seen = e;
            input.FaderLevelDb = -6;
            Assert.NotNull(seen);
        }
    }
}
