using System.IO;
using Components.UI.Record.Drives;
using Components.UI.Record.Transcoding;
using Xunit;

namespace Components.UI.Record.Tests
{
    public class RecordTests
    {
        // CheckForNewFileName bumps the sequence while GetFilesInPattern finds a file of it
        // (record paths are Windows paths); the next name then takes the first free sequence.
        [Fact]
        public void NextFileNameSkipsTakenSequences()
        {
            var name = new IncrementingFileName("Clips", "Game", "d:\\");
            var files = new[] { @"d:\Clips\Game  (Cam).mov", @"d:\Clips\Game 1 (Cam).mov", @"d:\Clips\Other 2 (Cam).mov" };
            while (name.GetFilesInPattern(files, true).Length > 0)
                name.IncreaseSequence();

            Assert.Equal(2, name.SequenceNumber);
            // Across sequences only numbered files match: sequence 0 has no number.
            Assert.Single(name.GetFilesInPattern(files, false));
            Assert.Equal(Path.Combine("Clips", "Game 2-1 (Cam1-3) Mic HD"), name.GetFilePath("Cam1", 1, "Mic", "HD", 3));
        }

        [Fact]
        public void MissingDriveIsRefused()
        {
            string drive;
            Assert.Equal(DriveRestriction.NotReady, DriveManager.Singleton.GetDrviesRestriction(new[] { "q:\\" }, out drive));
            Assert.Equal("q:\\", drive);
            Assert.Equal(DriveRestriction.Ok, DriveManager.Singleton.GetDrviesRestriction(new string[0], out drive));
            Assert.Null(drive);
        }

        // Cancel disposes the cancel mutex, so a second Cancel must be a no-op, not a wait on it.
        [Fact]
        public void SecondCancelIsNoOp()
        {
            var op = TranscodeOperation.Start(new PresetConfiguration { FileRecording = "a.mov", FileName = "a.mp4", ExportLocation = Path.GetTempPath() });
            Assert.True(op.IsActive);
            op.Cancel();
            op.Cancel();
            Assert.False(op.IsActive);
        }

        // A cancelled job reads as Canceled, not Processing, and tells its state listeners.
        [Fact]
        public void CancelMarksJobCanceled()
        {
            var op = TranscodeOperation.Start(new PresetConfiguration { FileRecording = "a.mov", FileName = "a.mp4", ExportLocation = Path.GetTempPath() });
            var changes = 0;
            op.OnStateChanged += (sender, e) => changes++;
            op.Cancel();
            Assert.Equal(TranscodingState.Canceled, op.State);
            Assert.Equal(1, changes);
        }
    }
}
