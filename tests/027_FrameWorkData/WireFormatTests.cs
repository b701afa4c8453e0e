using System.IO;
using FrameWork.Data.AudioMixer;
using Google.ProtocolBuffers;
using Xunit;
using input_stream = FrameWork.Data.AudioMixer.ui_configuration.Types.input_stream;
using input_type = FrameWork.Data.AudioMixer.ui_configuration.Types.input_type;
using stream_type = FrameWork.Data.HardwareCodecs.switcher.Types.encoder.Types.settings.Types.stream_type;
using isettings = FrameWork.Data.Switcher.input_settings;

namespace FrameWork.Data.Tests
{
    public class WireFormatTests
    {
        private static input_stream Sample()
        {
            return input_stream.CreateBuilder()
                .SetId("mic-1")
                .SetDisplayName("Host mic")
                .SetInputType(input_type.talkback)
                .SetCompressor(ui_configuration.Types.compressor_type.CreateBuilder().SetThreshold(-12f).SetRatio(4f))
                .AddGain(0.5).AddGain(-3.25)
                .AddSupportedTypes(input_type.internal_only).AddSupportedTypes(input_type.talkback)
                .AddRoutingMasks(ulong.MaxValue)
                .SetFaderLevelDb(-6f)
                .Build();
        }

        [Fact]
        public void MessageWrittenToBytesParsesBackEqual()
        {
            input_stream sent = Sample();
            byte[] bytes = sent.ToByteArray();
            Assert.Equal(sent.SerializedSize, bytes.Length);

            input_stream read = input_stream.ParseFrom(bytes);

            Assert.Equal(sent, read);
            Assert.Equal("Host mic", read.DisplayName);
            Assert.Equal(input_type.talkback, read.InputType);
            Assert.Equal(4f, read.Compressor.Ratio);
            Assert.Equal(new[] { 0.5, -3.25 }, read.GainList);
            Assert.Equal(new[] { input_type.internal_only, input_type.talkback }, read.SupportedTypesList);
            Assert.Equal(ulong.MaxValue, read.GetRoutingMasks(0));
            Assert.False(read.HasMute);
        }

        [Fact]
        public void UnknownFieldsAndGroupsAreSkipped()
        {
            using (MemoryStream data = new MemoryStream())
            {
                data.Write(new byte[] { 0xF8, 0x3E, 0x07 }, 0, 3);               // field 1007, varint 7: unknown
                data.Write(new byte[] { 0x83, 0x3F, 0xF8, 0x3E, 0x01, 0x84, 0x3F }, 0, 7); // group 1008 holding a varint: unknown
                byte[] known = input_stream.CreateBuilder().SetId("cam").SetInputType(input_type.internal_external).Build().ToByteArray();
                data.Write(known, 0, known.Length);
                data.Write(new byte[] { 0xF0, 0x01, 0x63 }, 0, 3);               // input_type (field 30) 99: not declared

                input_stream read = input_stream.ParseFrom(data.ToArray());

                Assert.Equal("cam", read.Id);
                Assert.Equal(input_type.internal_external, read.InputType);
            }
        }

        [Fact]
        public void TruncatedBytesFailToParse()
        {
            byte[] bytes = Sample().ToByteArray();
            byte[] cut = new byte[bytes.Length - 3];
            System.Array.Copy(bytes, cut, cut.Length);

            Assert.Throws<InvalidProtocolBufferException>(() => input_stream.ParseFrom(cut));
            Assert.Throws<InvalidProtocolBufferException>(() => input_stream.ParseFrom(new byte[] { 0x00, 0x01 }));
        }

        [Fact]
        public void EncoderStreamStatusFromTheEngineLeavesTheStreamReadable()
        {
            // The engine's stream: a status (field 100) holding a codec status, then output 2 and destination "x".
            byte[] bytes = { 0xA2, 0x06, 0x03, 0xA0, 0x01, 0x6E, 0xA0, 0x01, 0x02, 0xF2, 0x01, 0x01, 0x78 };
            var read = stream_type.ParseFrom(bytes);
            Assert.True(read.HasStatus);
            Assert.Equal(2, read.OutputToUse);
            Assert.Equal("x", read.Fc3Destination);
            Assert.True(stream_type.ParseFrom(read.ToByteArray()).HasStatus);
        }

        [Fact]
        public void InputSettingsWithProcampAndMatteParseBackEqual()
        {
            var input = isettings.Types.physical_input_type.CreateBuilder()
                .SetProcamp(isettings.Types.procamp_type.CreateBuilder().SetEnabled(true).SetBGain(1.5f).SetHue(0.25f)
                    .SetWhiteBalance(isettings.Types.color_type.CreateBuilder().SetRed(0.5f)))
                .SetMatte(isettings.Types.matte_type.CreateBuilder().SetUseLivematteUltra(true).SetSmoothness(0.1f)
                    .SetGarbageMatte(isettings.Types.cropping_type.CreateBuilder().SetLeft(0.2f)));
            isettings sent = isettings.CreateBuilder().AddPhysical(input).AddPhysical(isettings.Types.physical_input_type.CreateBuilder()).Build();

            isettings read = isettings.ParseFrom(sent.ToByteArray());

            Assert.Equal(sent, read);
            Assert.Equal(1.5f, read.GetPhysical(0).Procamp.BGain);
            Assert.Equal(0.2f, read.GetPhysical(0).Matte.GarbageMatte.Left);
            Assert.Equal(1f, read.GetPhysical(1).Procamp.Contrast);
            Assert.Equal(0.7f, read.GetPhysical(1).Matte.ToleranceC);
        }
    }
}
