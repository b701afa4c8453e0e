using System.IO;
using System.Linq;
using System.Text;
using Processing.QuickTime.CLR;
using Xunit;

namespace Processing.QuickTime.CLR.Tests
{
    public class RecordingFileInfoTests
    {
        static byte[] BigEndian(uint value) { return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }; }

        static byte[] Atom(string type, params byte[][] content)
        {
            byte[] body = content.SelectMany(c => c).ToArray();
            return BigEndian((uint)body.Length + 8).Concat(Encoding.ASCII.GetBytes(type)).Concat(body).ToArray();
        }

        static byte[] Track(string handler, uint frames)
        {
            return Atom("trak",
                Atom("tkhd", new byte[76], BigEndian(1920u << 16), BigEndian(1080u << 16)),
                Atom("mdia",
                    Atom("hdlr", new byte[8], Encoding.ASCII.GetBytes(handler), new byte[12]),
                    Atom("minf", Atom("stbl", Atom("stts", new byte[4], BigEndian(1), BigEndian(frames), BigEndian(1))))));
        }

        /// <summary>A finished recording: 250 frames, 10 s (6000 at 600 a second).</summary>
        static byte[] Movie(params byte[][] tracks)
        {
            byte[] mvhd = Atom("mvhd", new byte[12], BigEndian(600), BigEndian(6000), new byte[80]);
            return Atom("ftyp", Encoding.ASCII.GetBytes("qt  "), new byte[4]).Concat(Atom("mdat", new byte[16])).Concat(Atom("moov", new[] { mvhd }.Concat(tracks).ToArray())).ToArray();
        }

        // As the recorder reads a recording's frame rate and the publisher its duration.
        [Fact]
        public void FinishedRecordingReportsItsLength()
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, Movie(Track("vide", 250), Track("soun", 480000)));
            try
            {
                using (var info = new RecordingFileInfo(path))
                {
                    Assert.False(info.IsRecording());
                    Assert.Equal(10.0, info.Duration());
                    Assert.Equal(250, info.NumberOfFrames());
                    Assert.False(info.HasPreviewStream());
                    Assert.False(info.HasVideoIndexStream());
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        // As the file browser and the publisher watch a file the recorder is still writing.
        [Fact]
        public void RecordingInProgressIsSeenUntilTheMovieIsWritten()
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, Atom("ftyp", new byte[8]).Concat(Atom("mdat", new byte[64])).ToArray());
            try
            {
                using (var info = new RecordingFileInfo(path))
                {
                    Assert.True(info.IsRecording());
                    Assert.Equal(0, info.Duration());
                    File.WriteAllBytes(path, Movie(Track("vide", 250), Track("vide", 250), Track("meta", 250)));
                    Assert.False(info.IsRecording());
                    Assert.True(info.HasPreviewStream());
                    Assert.True(info.HasVideoIndexStream());
                    Assert.True(info.CanPlayWhileRecording());
                }
                using (var missing = new RecordingFileInfo(path + ".missing"))
                    Assert.False(missing.IsRecording());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
