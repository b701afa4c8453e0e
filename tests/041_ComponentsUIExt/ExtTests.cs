using System;
using FrameWork.Communication4.CLR;
using FrameWork.Data.Network;
using Xunit;
using e_type = FrameWork.Data.Network.inputs_ui.Types.source_type.Types.e_type;

namespace Components.UI.Ext.Tests
{
    // Every source model derives from ExternalSourceModel, whose thumbnails are PresentationCore
    // images, which Mono lacks: ExternalInputViewModel and NDISourceModel can't be loaded here.
    // This test follows the bus messages that their jobs rest on.
    public class ExtTests
    {
        [Fact]
        public void InputRoutedToItsChannelIsSentToTheInputsService()
        {
            // As ExternalInputSourceController routes a playback or external input to its own channel.
            var video = new NetworkInputControl();
            video.SetSwitcherInputSource(2, 2);
            video.SetSwitcherInputSource(-1, 0);
            new NetworkInputControl("Mic In").SetMixerInputSource(1, 1);

            var service = new StateData<inputs_ui.Builder>("Network.inputs_ui", inputs_ui.CreateBuilder());
            Assert.Equal(3, service.GetData().SwitcherMappingCount);
            var mapping = service.GetData().GetSwitcherMapping(2);
            Assert.Equal(e_type.HARDWARE, mapping.Type);
            Assert.Equal(2, (int)mapping.HwIndex);
            Assert.True(mapping.Online);
            Assert.Equal("Video In 3", mapping.InputId);
            Assert.False(service.GetData().GetSwitcherMapping(0).Online);
            Assert.Equal("Mic In", service.GetData().GetMixerMapping(1).InputId);
        }

        [Fact]
        public void StatusSnapshotRefreshesProjectTimeAndEnd()
        {
            var ddr = new DDRModel(0);
            var changed = new System.Collections.Generic.List<string>();
            ddr.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            ddr.UpdateFromNLE(1.0, 12.5, 60.0, 25.0, 3.0);
            Assert.Contains("ProjectTime", changed);
            Assert.Contains("ProjectEnd", changed);
        }
    }
}
