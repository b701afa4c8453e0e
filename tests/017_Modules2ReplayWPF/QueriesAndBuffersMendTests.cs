using System;
using System.IO;
using System.Xml.Linq;
using Components.UI.Config;
using Xunit;

namespace Modules2.Replay.WPF.Tests
{
    // Both cases go through the session singleton, so they run one after the other.
    [Collection("session")]
    public class QueriesAndBuffersMendTests : IDisposable
    {
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "replay_mend_" + Guid.NewGuid().ToString("N"));

        private SessionHandler NewSession()
        {
            Directory.CreateDirectory(m_Dir);
            SessionHandler session = SessionHandler.GetSessionHandler();
            session.InitSessionHandler(m_Dir, "show", "");
            return session;
        }

        public void Dispose()
        {
            if (Directory.Exists(m_Dir))
                Directory.Delete(m_Dir, true);
        }

        [Fact]
        public void AmpQueriesOfTheRecordingKeepTheirIdsAcrossARestart()
        {
            SessionHandler session = NewSession();
            session.SetAttribute("count", "2", "amp_queries");
            session.SetAttribute("path", "", "amp_query0");
            session.SetAttribute("timecode", "1", "amp_query0");
            session.SetAttribute("path", "clip.mov", "amp_query1");
            session.SetAttribute("timecode", "2", "amp_query1");

            new AMPServer(null);
            session.TriggerSaveForExit();

            Assert.Equal("2", session.GetAttribute("count", "amp_queries"));
            Assert.Equal("", session.GetAttribute("path", "amp_query0"));
            Assert.Equal("clip.mov", session.GetAttribute("path", "amp_query1"));
        }

        [Fact]
        public void BufferLoopsAgainAfterASingleShotFile()
        {
            NewSession();
            string single = Path.Combine(m_Dir, "single.animbuf");
            new XElement("animbuf", new XElement("info", new XAttribute("playback_mode", "single"))).Save(single);
            var buffers = new FrameBuffers(1);
            FrameBufferModel buffer = buffers.FrameBufferInputs[0];
            buffer.SupportsAnimation = true;

            buffers.LoadFile(single, 0);
            Assert.True(buffer.IsSingleShot);
            buffers.LoadFile(Path.Combine(m_Dir, "still.png"), 0);

            Assert.False(buffer.IsSingleShot);
        }
    }
}
