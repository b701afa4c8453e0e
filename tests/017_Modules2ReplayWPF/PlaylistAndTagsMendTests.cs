using System.IO;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace Modules2.Replay.WPF.Tests
{
    public class PlaylistAndTagsMendTests
    {
        [Fact]
        public void LoadedPlaylistItemKeepsItsTransitionRatioWhenTheDefaultLengthChanges()
        {
            var xml = new XElement("item",
                new XAttribute("in", 1.0), new XAttribute("out", 4.0), new XAttribute("end", 5.0),
                new XAttribute("transition", 2.0), new XAttribute("transition_default_length", 1.0),
                new XAttribute("transition_default_path", ""), new XAttribute("transition_default_name", "CUT"),
                new XAttribute("transition_multiplier", 1.0), new XAttribute("effect_audio_default_path", ""));
            PlayListItem item = PlayListItem.Load(xml);

            item.TransitionDefaultLength = 0.5;

            Assert.Equal(1.0, item.TransitionDuration);
        }

        [Fact]
        public void TagNamesWithBracesAreSavedAsTyped()
        {
            var tags = new Tags("Half {1}", 0);
            tags[0].Name = "goal {home}";
            var stream = new MemoryStream();
            using (var writer = new CsvFileWriter(stream))
                writer.WriteTags(tags);

            string row = Encoding.UTF8.GetString(stream.ToArray());
            Assert.StartsWith("Half {1},goal {home},,", row);
        }
    }
}
