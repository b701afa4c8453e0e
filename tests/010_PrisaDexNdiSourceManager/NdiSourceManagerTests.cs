using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Win32;
using PrisaDex.NdiSourceManager;
using Xunit;

namespace PrisaDex.NdiSourceManager.Tests
{
    public class NdiSourceManagerTests
    {
        // Fills a new camera as the edit dialog does: the address fields, and the first stream where
        // the model has a stream list.
        static IpCameraModel NewCamera(CameraBrand brand)
        {
            var model = brand.CreateCameraModel();
            model.CameraName = brand.Manufacturer + " 1";
            model.Memo = "memo";
            model.Ip = "192.0.2.10";
            if (model is SonyCameraModel sony) sony.SelectedStream = SonyCameraModel.AvailableStreams[sony.SelectedStreamIndex];
            if (model is LorvolinPtzCameraModel ptz) ptz.SelectedStream = LorvolinPtzCameraModel.AvailableStreams[ptz.SelectedStreamIndex];
            return model;
        }

        // Reads a camera key back the way MainWindow loads the list at start.
        static Dictionary<string, string> ReadConfig(RegistryKey key)
        {
            return new Dictionary<string, string>
            {
                ["cameraType"] = (string)key.GetValue("CameraType", ""),
                ["name"] = (string)key.GetValue("Name", ""),
                ["memo"] = (string)key.GetValue("Memo", ""),
                ["ip"] = (string)key.GetValue("IP", ""),
                ["port"] = ((int)key.GetValue("Port", 554)).ToString(),
                ["username"] = (string)key.GetValue("Username", ""),
                ["password"] = (string)key.GetValue("Password", ""),
                ["cameraPath"] = (string)key.GetValue("CameraPath", ""),
                ["streamIndex"] = ((int)key.GetValue("StreamIndex", -1)).ToString(),
                ["previewMode"] = ((int)key.GetValue("PreviewMode", 1) == 1) ? "True" : "False",
                ["udpMode"] = ((int)key.GetValue("UdpMode", 1) == 1) ? "True" : "False",
            };
        }

        [Fact]
        public void EveryCameraAddedSavedAndReloadedKeepsItsTypeAndUrl()
        {
            var manager = new NdiSourceManager();
            const string path = @"Software\PrisaDexNdiSourceManagerTests";
            Registry.CurrentUser.DeleteSubKeyTree(path, false);
            var root = Registry.CurrentUser.CreateSubKey(path);
            var brands = manager.CameraBrands.Where(b => b != null).ToList();
            foreach (var brand in brands) manager.CameraList.Add(NewCamera(brand));

            for (var i = 0; i < manager.CameraList.Count; i++)
                manager.CameraList[i].SaveToRegistry(root.CreateSubKey("Camera" + i));

            for (var i = 0; i < manager.CameraList.Count; i++)
            {
                var config = ReadConfig(root.OpenSubKey("Camera" + i));
                var brand = manager.CameraBrands.First(b => b != null && b.CameraType == config["cameraType"]);
                Assert.Same(brands[i], brand);
                var reloaded = brand.CreateCameraModel(config);
                Assert.Equal(manager.CameraList[i].Url, reloaded.Url);
                Assert.Equal("memo", reloaded.Memo);
            }
            Registry.CurrentUser.DeleteSubKeyTree(path, false);
        }

        [Fact]
        public void EachModelBuildsItsStreamAddress()
        {
            Assert.Equal("rtsp://jvc:pw@192.0.2.1:554/stream", new JvcCameraModel("a", "", "192.0.2.1", "jvc", "pw", 554, false).Url);
            Assert.Equal("rtsp://192.0.2.1:554/2", new PtzOpticsCameraModel("a", "", "192.0.2.1", "", "x", 554, true).Url);
            Assert.Equal("rtsp://admin:@192.0.2.1:554/media/video2", new SonyCameraModel("a", "", "192.0.2.1", "admin", "", 554, 1).Url);
            Assert.Equal("rtsp://192.0.2.1:554/MediaInput/h264/stream_1", new LorvolinPtzCameraModel("a", "", "192.0.2.1", "", "", 554, 0).Url);
            Assert.Equal("rtsp://192.0.2.1:554/vaddio-roboshot-hd-sdi-stream", new VaddioRoboShotHdCameraModel { Ip = "192.0.2.1" }.Url);
            Assert.Equal("udp://host/x", new WebstreamCameraModel("a", "", "udp://host/x").Url);
            Assert.Equal("", new CustomCameraModel().Url);
        }

        [Fact]
        public void JvcUdpModeSwitchesThePortAndTheAddress()
        {
            var jvc = new JvcCameraModel { Ip = "192.0.2.1" };
            jvc.UdpMode = true;
            Assert.Equal("udp://127.0.0.1:6504/", jvc.Url);
            jvc.UdpMode = false;
            Assert.Equal(554, jvc.Port);
        }

        [Fact]
        public void AnEmptyOrMalformedAddressIsRefused()
        {
            var sony = new SonyCameraModel();
            IDataErrorInfo check = sony;
            Assert.NotNull(check["Ip"]);
            Assert.False(sony.IsValid);
            sony.Ip = "http://camera.example.com";
            Assert.Null(check["Ip"]);
            Assert.True(sony.IsValid);
            sony.Ip = "no host";
            Assert.NotNull(check["Ip"]);

            // In UDP mode a JVC camera needs no address.
            var jvc = new JvcCameraModel { UdpMode = true };
            Assert.Null(((IDataErrorInfo)jvc)["Ip"]);
            Assert.True(jvc.IsValid);
        }
    }
}
