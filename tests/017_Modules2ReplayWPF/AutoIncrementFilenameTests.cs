using System;
using System.IO;
using Xunit;

namespace Modules2.Replay.WPF.Tests
{
    public class AutoIncrementFilenameTests
    {
        [Fact]
        public void CapturedFilesNeverOverwriteEarlierOnes()
        {
            string dir = Path.Combine(Path.GetTempPath(), "replay_names_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(Path.Combine(dir, "still_0001.png"), "");
                File.WriteAllText(Path.Combine(dir, "still_0003.png"), "");
                var name = new AutoIncrementFilename { Extension = ".png", Path = dir };
                name.Filename = "still";
                Assert.Equal("still_0002.png", name.Filename);

                name.IncreaseFileNumber(false);
                Assert.Equal("still_0004.png", name.Filename);

                name.Fills_In_Sequence_Gaps = true;
                File.Delete(Path.Combine(dir, "still_0001.png"));
                name.Path = dir;
                Assert.Equal("still_0001.png", name.Filename);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
