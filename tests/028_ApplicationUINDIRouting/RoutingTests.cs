using System.Collections.ObjectModel;
using System.Linq;
using Application.UI.NDIRouting;
using FrameWork.Communication4.CLR;
using FrameWork.Data.Network.NDI;
using Xunit;
using router = FrameWork.Data.Network.NDI.router;
using receiver_type = FrameWork.Data.Network.NDI.router.Types.receiver_type;

namespace Application.UI.NDIRouting.Tests
{
    /// <summary>
    /// The routing server's state on the bus, published before the receivers' controller joins it.
    /// The controller is built as Controllers builds it; the senders' one is left out, since its
    /// updates only run on the WPF dispatcher.
    /// </summary>
    public class RoutingServer
    {
        public const string Name = "Network.ndi_routing_server";
        public readonly ObservableCollection<RxHostTreeItemVM> Hosts = new ObservableCollection<RxHostTreeItemVM>();
        public readonly RxController Receivers;

        public RoutingServer()
        {
            var state = new StateData<router.Builder>(Name, new router.Builder());
            do
            {
                state.GetData().ClearReceiver().SetRepeatedChangeTime(1)
                    .AddReceiver(Receiver("Loose", true, false))
                    .AddReceiver(Receiver("PC1 (Cam 1)", true, false).SetRxFormat(format_type.CreateBuilder()
                        .SetVideo(video_format_type.CreateBuilder().SetOnAir(true).SetXres(1920).SetYres(1080).SetFrNum(30000).SetFrDen(1001))))
                    .AddReceiver(Receiver("PC1 (Mic)", false, true))
                    .AddReceiver(Receiver("PC2 (Cam 1)", true, false))
                    .AddReceiver(Receiver("PC2 (Cam 1)", false, true));
            }
            while (!state.ChangedAndSync());
            Receivers = new RxController(Hosts);
        }

        static receiver_type.Builder Receiver(string name, bool video, bool audio)
        {
            return receiver_type.CreateBuilder()
                .SetRxId(router.Types.rx_id_type.CreateBuilder().SetName(name).SetNetIp(video ? 0x7f000001u : 0).SetPort(video ? 5960u : 0))
                .SetRxBasicNfo(router.Types.rx_basic_nfo_type.CreateBuilder().SetForVideo(video).SetForAudio(audio));
        }

        /// <summary>Each receiver record's wanted sender, as another process on the bus reads them.</summary>
        public static string[] WantedSenders()
        {
            var state = new StateData<router.Builder>(Name, new router.Builder());
            return state.GetData().ReceiverList.Select(r => r.RxId.Name + "=" + r.RxBasicNfo.WantedSender).ToArray();
        }
    }

    public class RoutingTests : IClassFixture<RoutingServer>
    {
        readonly RoutingServer _Server;

        public RoutingTests(RoutingServer server)
        {
            _Server = server;
        }

        [Fact]
        public void ReceiverTreeListsHostsAndReceiversFromTheBus()
        {
            Assert.Equal(new[] { "PC1", "PC2" }, _Server.Hosts.Select(h => h.HostName));
            Assert.Equal(new[] { "Cam 1", "Mic" }, _Server.Hosts[0].Receivers.Select(r => r.Label));
            Assert.Equal(2, _Server.Hosts[1].Receivers.Count);

            var cam = _Server.Hosts[0].Receivers[0];
            Assert.Equal("Connected", cam.Status);
            Assert.Equal("V", cam.Streams);
            Assert.Equal("None", cam.ConnectedTo);
            Assert.Equal("On Air 1920x1080 " + (30000f / 1001f).ToString("N2") + " FPS", cam.FormatString);
            Assert.Equal("NA", _Server.Hosts[0].Receivers[1].Status);
        }

        [Fact]
        public void RouteSendsTheWantedSenderOverTheBusAndClearRouteEmptiesIt()
        {
            var mic = _Server.Hosts[0].Receivers.Single(r => r.Label == "Mic");
            _Server.Receivers.AssignRoute(mic, "SIRIUS (Out 1)");
            Assert.Contains("PC1 (Mic)=SIRIUS (Out 1)", RoutingServer.WantedSenders());

            _Server.Receivers.ClearRoute(mic);
            Assert.Contains("PC1 (Mic)=", RoutingServer.WantedSenders());
        }

        [Fact]
        public void RouteToAnAudioReceiverPicksTheAudioRecordOfASharedName()
        {
            var audio = _Server.Hosts[1].Receivers.Single(r => r.ForAudio);
            _Server.Receivers.AssignRoute(audio, "SIRIUS (Out 2)");

            var state = new StateData<router.Builder>(RoutingServer.Name, new router.Builder());
            var records = state.GetData().ReceiverList.Where(r => r.RxId.Name == "PC2 (Cam 1)").ToArray();
            Assert.Equal("SIRIUS (Out 2)", records.Single(r => r.RxBasicNfo.ForAudio).RxBasicNfo.WantedSender);
            Assert.Equal("", records.Single(r => r.RxBasicNfo.ForVideo).RxBasicNfo.WantedSender);
        }

        [Fact]
        public void RouteToAReceiverTheServerDoesNotHoldChangesNothing()
        {
            var before = RoutingServer.WantedSenders();
            _Server.Receivers.AssignRoute(new RxTreeItemVM("PC3 (Cam 9)", "Cam 9", true, false, "", false), "SIRIUS (Out 1)");
            Assert.Equal(before, RoutingServer.WantedSenders());
        }

        [Fact]
        public void MergeKeepsTheHostsExistingReceiversAndDropsStaleOnes()
        {
            var host = new RxHostTreeItemVM("PC1");
            var cam1 = new RxTreeItemVM("PC1 (Cam 1)", "Cam 1", true, false, "", false);
            host.Receivers.Add(cam1);
            host.Receivers.Add(new RxTreeItemVM("PC1 (Cam 3)", "Cam 3", true, false, "", false));

            host.Merge(new ObservableCollection<RxTreeItemVM>
            {
                new RxTreeItemVM("PC1 (Cam 1)", "Cam 1", true, false, "SIRIUS (Out 1)", true),
                new RxTreeItemVM("PC1 (Cam 2)", "Cam 2", true, false, "", false),
            });

            Assert.Equal(new[] { "Cam 1", "Cam 2" }, host.Receivers.Select(r => r.Label));
            Assert.Same(cam1, host.Receivers[0]);
            Assert.Equal("SIRIUS (Out 1)", cam1.ConnectedTo);
        }

        // As a statistics update brings a route to a receiver that has not connected yet: the
        // bound status column must hear of it.
        [Fact]
        public void UpdateWithAWantedSenderRefreshesTheStatus()
        {
            var record = router.Types.receiver_type.CreateBuilder()
                .SetRxId(router.Types.rx_id_type.CreateBuilder().SetName("PC1 (Mic)"))
                .SetRxBasicNfo(router.Types.rx_basic_nfo_type.CreateBuilder().SetForAudio(true));
            var mic = new RxTreeItemVM("PC1 (Mic)", "Mic", record.Build());
            var changed = new System.Collections.Generic.List<string>();
            mic.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            mic.UpdateParams(record.SetRxBasicNfo(record.RxBasicNfo.ToBuilder().SetWantedSender("SIRIUS (Out 1)")).Build());

            Assert.Equal("Disconnected", mic.Status);
            Assert.Contains("Status", changed);
        }
    }
}
