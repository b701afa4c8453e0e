using System.ComponentModel;
using System.Linq;
using PrisaDex.NdiGroupEditor;
using Xunit;

namespace PrisaDex.NdiGroupEditor.Tests
{
    public class NdiGroupEditorTests
    {
        // A group added, renamed and then cancelled the way MainWindow does it: OpenDialog hands back
        // the copy taken before the edit, and OpenEditDialog puts it in the edited group's place.
        [Fact]
        public void GroupsAreAddedRenamedCancelledAndRemoved()
        {
            var manager = new NdiGroupManager();
            manager.OutputList.Add(new GroupModel("Public", "All ungrouped NDI sources", GroupType.Output));
            var added = new GroupModel(GroupType.Output) { Name = "Studio,A", Memo = "cams" };
            manager.OutputList.Add(added);
            Assert.Equal("StudioA", added.Name);
            Assert.False(manager.OutputList[0].HasEditableName);
            Assert.True(added.HasEditableName);

            var before = (GroupModel)added.Clone();
            added.Name = "Renamed";
            // OpenEditDialog finds it with IndexOf; Mono's DependencyObject has no Equals, so the
            // index is given here.
            var index = 1;
            manager.OutputList.RemoveAt(index);
            manager.OutputList.Insert(index, before);
            Assert.Equal(new[] { "Public", "StudioA" }, manager.OutputList.Select(g => g.Name));
            Assert.Equal(GroupType.Output, manager.OutputList[1].GroupType);

            manager.OutputList.RemoveAt(1);
            Assert.Single(manager.OutputList);
        }

        [Fact]
        public void GroupDialogTitleFollowsTheGroupType()
        {
            Assert.Equal("Configure NDI Output Group", new GroupModel(GroupType.Output).DialogTitle);
            Assert.Equal("Configure NDI Receive Group", new GroupModel(GroupType.Receive).DialogTitle);
        }

        // The device list is the enum in order, so the dialog's selected index picks the same device.
        [Fact]
        public void NetworkModelListsTheDevicesAndBuildsTheirAddress()
        {
            var model = new NetworkModel { Ip = "http://192.0.2.5" };
            var devices = model.NetworkDevices;
            Assert.Equal("NDI Source", devices[0].ToString());
            Assert.Equal(NetworkDeviceType.BXBCamera, devices.Last().DeviceType);
            Assert.Equal(devices.Count, devices.Select(d => d.DeviceType).Distinct().Count());
            Assert.Equal("192.0.2.5", model.DeviceIp);
            Assert.False(model.HasDeviceNameAndChannel);
            Assert.Equal(string.Empty, model.DeviceName);

            model.DeviceIndex = (int)NetworkDeviceType.PTZOpticsCamera;
            Assert.Equal(NetworkDeviceType.PTZOpticsCamera, model.Device.DeviceType);
            Assert.Equal("NDI-HX-PTZO-PTZ-V1://192.0.2.5", model.DeviceIp);
            Assert.Equal("PTZ Optics Camera", model.DeviceName);
            Assert.Equal("Chan 1", model.DeviceChannel);

            var copy = (NetworkModel)new NetworkModel("192.0.2.6", "Cam", null, NetworkDeviceType.LumensCamera).Clone();
            Assert.Equal("Chan 1", copy.DeviceChannel);
            Assert.Equal("Cam", copy.DeviceName);
        }

        [Fact]
        public void AddressesAreCheckedWhereTheDialogAsks()
        {
            var model = new NetworkModel { Ip = "192.0.2.5" };
            IDataErrorInfo info = model;
            Assert.Null(info["Ip"]);
            Assert.True(model.IsValid);
            model.Ip = "no address";
            Assert.NotNull(info["Ip"]);
            Assert.False(model.IsValid);

            var multicast = new MulticastModel(true, "239.255.0.0", "255.255.0.0");
            IDataErrorInfo multicastInfo = multicast;
            Assert.False(multicast.IsValid);
            Assert.Null(multicastInfo["NetPrefix"]);
            Assert.Null(multicastInfo["NetMask"]);
            Assert.True(multicast.IsValid);
            multicast.NetMask = "255.255";
            Assert.NotNull(multicastInfo["NetMask"]);
            Assert.False(multicast.IsValid);
        }
    }
}
