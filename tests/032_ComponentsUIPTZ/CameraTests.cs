using System;
using FrameWork.Communication4.CLR;
using Xunit;
using command_enum = FrameWork.Data.PTZ.config.Types.command_enum;
using command_message = FrameWork.Data.PTZ.config.Types.command_message;

namespace Components.UI.PTZ.Tests
{
    // Camera can't be built under Mono: its owner is Config, whose static constructor reads the
    // switcher's column list (022's ColumnList, through Application.Current), and every view
    // model's Init binds through DependencyPropertyDescriptor.FromProperty, which Mono's WindowsBase
    // leaves unimplemented. This test follows what Camera sends to the PTZ process, the camera's
    // driver, as Camera.SendCommand builds it.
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
    }
}
