using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Components.UI.DDR;
using Components.UI.DDR.QuickTimeStubs;
using FrameWork.Data.DDR;
using Xunit;

namespace Components.UI.DDR.Tests
{
    public class DdrTests
    {
        static double Call(string method, double value)
        {
            // AudioUtilities is internal to the part: reached as the part's own code calls it.
            Type utilities = typeof(DdrTcUpdate).Assembly.GetType("Components.UI.DDR.AudioUtilities", true);
            return (double)utilities.GetMethod(method).Invoke(null, new object[] { value });
        }

        // As a preset's audio level is shown in dB and set back as a ratio.
        [Fact]
        public void AudioLevelConvertsBetweenRatioAndDecibels()
        {
            Assert.Equal(0.0, Call("RatioToDB", 1.0), 9);
            Assert.Equal(-6.0206, Call("RatioToDB", 0.5), 4);
            Assert.Equal(0.5, Call("DBToRatio", Call("RatioToDB", 0.5)), 9);
            // Silence gives the fixed floor, not negative infinity.
            Assert.Equal(-59.8, Call("RatioToDB", 0.0));
        }

        static DdrTcUpdate Update()
        {
            return new DdrTcUpdate { ClipSecondsElapsed = 10.0, ClipSecondsRemaining = 5.0, ClipIndex = 1, NumClips = 3 };
        }

        // As the timecode server drops an update that carries no change.
        [Fact]
        public void TimecodeUpdateEqualityIgnoresNameAndTolerance()
        {
            DdrTcUpdate other = Update();
            other.DdrName = "DDR 2";
            other.ClipIn = 4.0;
            other.PresetIndex = 7;
            other.ClipSecondsElapsed = 10.0000000005;
            Assert.True(Update().Equals(other));

            other.ClipSecondsElapsed = 10.000000002;
            Assert.False(Update().Equals(other));

            other = Update();
            other.ClipIndex = 2;
            Assert.False(Update().Equals(other));
            other = Update();
            other.IsMandatory = true;
            Assert.False(Update().Equals(other));

            Assert.Throws<NullReferenceException>(() => Update().Equals((DdrTcUpdate)null));
        }

        // As DDRModel, ClipModel and the transcoder ask a clip's file for its recording state.
        [Fact]
        public void RecordingFileInfoWithoutPluginAnswersNothing()
        {
            string path = Path.GetTempFileName();
            try
            {
                var info = new RecordingFileInfo(path);
                Assert.False(RecordingFileInfo.Available);
                Assert.False(info.HasPreviewStream());
                Assert.False(info.IsRecording());
                Assert.Equal(0.0, info.Duration());
                info.Dispose();
                info.Dispose();
            }
            finally { File.Delete(path); }
        }

        static XElement ReadPreset(string path)
        {
            // DDRFC4 is internal to the part: reached as DDR's preset loading calls it.
            Type fc4 = typeof(DdrTcUpdate).Assembly.GetType("Components.UI.DDR.Models.DDRFC4", true);
            try { return (XElement)fc4.GetMethod("GetPresetXML", new[] { typeof(string) }).Invoke(null, new object[] { path }); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        // As a player loads a binary (protobuf) preset file that is not XML; PresetModel.SetXML
        // casts the show-on indexes and types to int and the clip's has_audio to bool.
        [Fact]
        public void BinaryPresetFileReadsAsPlaylistXml()
        {
            var preset = new all_ddrs.Types.ddr_type.Types.preset_type.Builder().SetName("Show").SetLoop(true)
                .SetAutoplayInSelectedTransitionIndex(2).SetAutoplayOutSelectedTransitionIndex(3)
                .SetAutoplayOutTransitionType(all_ddrs.Types.ddr_type.Types.preset_type.Types.autoplay_transition_type_enum.transition_type_custom)
                .AddClips(new all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type.Builder().SetFilename("clips/a.mov").SetAlias("Intro").SetAudioLevel(0))
                .AddClips(new all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type.Builder().SetFilename("clips/b.mov"));
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, preset.Build().ToByteArray());
                XElement xml = ReadPreset(path);
                Assert.Equal("Show", (string)xml.Attribute("name"));
                Assert.True((bool)xml.Attribute("loop"));
                var clips = xml.Elements("clip").ToList();
                Assert.Equal(2, clips.Count);
                Assert.Equal("Intro", (string)clips[0].Attribute("alias"));
                Assert.Equal("clips/b.mov", (string)clips[1].Attribute("path"));
                Assert.Equal("", (string)clips[1].Attribute("alias"));
                Assert.Equal(2, (int)xml.Attribute("ap_in_trans_index"));
                Assert.Equal(2, (int)xml.Attribute("ap_out_trans_type"));
                Assert.Equal(3, (int)xml.Attribute("ap_out_trans_index"));
                // No audio flag is stored: a muted clip has none, one with no level (1) has audio.
                Assert.False((bool)clips[0].Attribute("has_audio"));
                Assert.True((bool)clips[1].Attribute("has_audio"));

                // A file that is not a preset gives null; a missing file throws.
                File.WriteAllBytes(path, new byte[] { 0xFF, 0xFF, 0xFF });
                Assert.Null(ReadPreset(path));
            }
            finally { File.Delete(path); }
            Assert.Throws<FileNotFoundException>(() => ReadPreset(path));
        }
    }
}
