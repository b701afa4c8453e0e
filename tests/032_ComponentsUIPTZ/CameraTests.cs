using System;
using System.Net;
using FrameWork.Communication4.CLR;
using Xunit;
using config = FrameWork.Data.PTZ.config;
using command_enum = FrameWork.Data.PTZ.config.Types.command_enum;
using command_message = FrameWork.Data.PTZ.config.Types.command_message;
using connection_type_enum = FrameWork.Data.PTZ.config.Types.connection_type_enum;

namespace Components.UI.PTZ.Tests
{
    // Camera, Config and MemPreset need WPF (the view models' DependencyPropertyDescriptor, the
    // switcher's column list, the preset thumbnails), which Mono lacks: these tests follow what
    // Camera sends to the PTZ process, the camera's driver, as Camera itself builds it.
    public class CameraTests
    {
        static string NewName(string kind) { return "test.PTZ." + kind + Guid.NewGuid().ToString("N"); }

        [Fact]
        public void PresetStoreAndRecallReachThePtzProcessAsCommandBytes()
        {
            string name = NewName("command");
            using (Pull<command_message.Builder> ptzProcess = new Pull<command_message.Builder>(name, command_message.CreateBuilder()))
            {
                // Camera.SaveHWPreset(3) on camera index 1, then Camera.CallHWPreset(3) at preset
                // speed 0.5: the preset in the high bits, the speed percent in the low 8 bits.
                var store = command_message.CreateBuilder().SetCameraIndex(1).SetCommand(command_enum.CMD_STORE_HW_MEM).SetValue(3);
                Assert.Equal(new byte[] { 8, 1, 16, 7, 25, 0, 0, 0, 0, 0, 0, 8, 64 }, store.Build().ToByteArray());
                Assert.True(Messenger.Send(store, name));
                Assert.True(ptzProcess.CheckForUpdate(5000));
                Assert.Equal(command_enum.command_save_to_hardware_preset, ptzProcess.GetData().Command);

                var recall = command_message.CreateBuilder().SetCameraIndex(1).SetCommand(command_enum.CMD_RECALL_HW_MEM).SetValue((3 << 8) | 50);
                Assert.True(Messenger.Send(recall, name));
                Assert.True(ptzProcess.CheckForUpdate(5000));
                Assert.Equal(command_enum.command_play_hardware_preset, ptzProcess.GetData().Command);
                Assert.Equal(818, ptzProcess.GetData().Value);
                Assert.Equal(1, ptzProcess.GetData().CameraIndex);
            }
        }

        [Fact]
        public void PanTiltZoomSpeedsOfAnIpCameraReachThePtzProcessThroughTheConfigState()
        {
            string name = NewName("config");
            using (StateData<config.Builder> ui = new StateData<config.Builder>(name, config.CreateBuilder()))
            using (StateData<config.Builder> ptzProcess = new StateData<config.Builder>(name, config.CreateBuilder()))
            {
                // Camera.MoveSpeed(pan: 0.5, tilt: 0.25, zoom: 2) on the serial/IP path: speed mode,
                // tilt negated, every axis clamped to -1..1. The camera's address is this machine.
                var connection = config.Types.connection_setting.CreateBuilder()
                    .SetType(connection_type_enum.CONNECTION_TCP)
                    .SetIp(config.Types.connection_ip_setting.CreateBuilder().SetAddress(IPAddress.Loopback.ToString()).SetPort(52381));
                ui.GetData().AddCameras(config.Types.camera.CreateBuilder().SetConnection(connection)
                    .SetUseSpeed(true).SetPanSpeed(0.5).SetTiltSpeed(-0.25).SetZoomSpeed(1));
                Assert.True(ui.ChangedAndSync());

                Assert.True(ptzProcess.Sync());
                var camera = ptzProcess.GetData().GetCameras(0);
                Assert.Equal(connection_type_enum.connection_type_ip, camera.Connection.Type);
                Assert.Equal(IPAddress.Loopback.ToString(), camera.Connection.Ip.Address);
                Assert.Equal(52381, camera.Connection.Ip.Port);
                Assert.True(camera.UseSpeed);
                Assert.Equal(new[] { 0.5, -0.25, 1 }, new[] { camera.PanSpeed, camera.TiltSpeed, camera.ZoomSpeed });
            }
        }
    }
}
