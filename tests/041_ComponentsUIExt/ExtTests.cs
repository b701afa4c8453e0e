using System;
using System.Linq;
using System.Threading;
using FrameWork.Communication4.CLR;
using FrameWork.Data.Network;
using FrameWork.Data.RemoteSource;
using Framework.UI.Video;
using Xunit;
using e_type = FrameWork.Data.Network.inputs_ui.Types.source_type.Types.e_type;
using source_type = FrameWork.Data.RemoteSource.identify_sources.Types.source_type;
using source_category = FrameWork.Data.RemoteSource.identify_sources.Types.source_type.Types.source_category;

namespace Components.UI.Ext.Tests
{
    // Every source model derives from ExternalSourceModel, whose thumbnails are PresentationCore
    // images, which Mono lacks: ExternalInputViewModel and NDISourceModel can't be loaded here.
    // These tests follow the bus messages that their jobs rest on.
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
        public void AnnouncedNdiHxAndOfflineSourcesReachTheSourceListAsTheyWereSent()
        {
            // ExternalInputViewModel lists NDI and NDI|HX sources and raises NDISourceOffline for
            // an unavailable one, from this message.
            var listed = new VmStateData<identify_sources.Builder>("RemoteSource.identify_sources");
            var changed = new ManualResetEventSlim();
            listed.DataChanged += (s, e) => changed.Set();

            var service = new StateData<identify_sources.Builder>("RemoteSource.identify_sources", identify_sources.CreateBuilder());
            do
            {
                service.GetData().ClearSources()
                    .AddSources(source_type.CreateBuilder().SetDescription("HOST (Cam 1)").SetSourceType(source_category.NDI_HX).SetAvailable(true))
                    .AddSources(source_type.CreateBuilder().SetDescription("HOST (Gone)").SetSourceType(source_category.NDI).SetAvailable(false));
            }
            while (!service.ChangedAndSync());

            Assert.True(changed.Wait(5000));
            listed.Sync();
            var sources = Enumerable.Range(0, listed.GetData().SourcesCount).Select(i => listed.GetData().GetSources(i)).ToArray();
            Assert.Equal(new[] { source_category.NDI_HX, source_category.source_ndi }, sources.Select(s => s.SourceType).ToArray());
            Assert.Equal(new[] { true, false }, sources.Select(s => s.Available).ToArray());
        }
    }
}
