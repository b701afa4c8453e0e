using System;
using System.IO;
using Components.UI.Config;
using Components.UI.RemoteCapture;
using Xunit;

namespace Components.UI.RemoteCapture.Tests
{
    public class RemoteCaptureTests
    {
        static SessionHandler NewSession()
        {
            string dir = Path.Combine(Path.GetTempPath(), "rc_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            SessionHandler session = SessionHandler.GetSessionHandler();
            session.InitSessionHandler(dir, "Capture", "");
            return session;
        }

        [Fact]
        public void SerializedSettingsAreSavedAndLoadedBack()
        {
            NewSession();
            var settings = new SerializedSettings(4);
            Assert.Equal(0, settings.PrimaryMonitorWorkspace);
            Assert.True(settings.CanShareRecFolders);

            settings.PrimaryMonitorWorkspace = 2;
            settings.SecondaryMonitorWorkspace = 5;
            settings.RecordFolder = @"D:\Records";
            settings.GrabFolder = @"D:\Grabs";
            settings.CanShareRecFolders = false;
            settings.Save();

            var loaded = new SerializedSettings(4);
            Assert.Equal(2, loaded.PrimaryMonitorWorkspace);
            Assert.Equal(5, loaded.SecondaryMonitorWorkspace);
            Assert.Equal(@"D:\Records", loaded.RecordFolder);
            Assert.Null(loaded.GrabFolder);
            Assert.False(loaded.CanShareRecFolders);
        }

        [Fact]
        public void MalformedStoredWorkspaceThrowsOnLoad()
        {
            SessionHandler session = NewSession();
            session.SetAttribute("Layout", "quad", "Monitor_1", true);

            Assert.Throws<FormatException>(() => new SerializedSettings(4));
        }
    }
}
