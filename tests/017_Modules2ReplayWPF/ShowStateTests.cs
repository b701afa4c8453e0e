using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Linq;
using Components.UI.Config.Config2;
using Xunit;

namespace Modules2.Replay.WPF.Tests
{
    // Clip lists can't be saved or loaded with a show under Mono: ClipsModel.SaveToDisk takes a ListMediaController
    // and LoadFromDisk reads the running App, both PresentationFramework. So the show test keeps no clip list (the
    // rest of Store goes through the playlist's own SaveToDisk and the periodic SaveBucket), and a clip's own
    // Save/Load(XElement) is tested alone.
    public class ShowStateTests : IDisposable
    {
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "replay_tests_" + Guid.NewGuid().ToString("N"));

        private Show NewShow()
        {
            Directory.CreateDirectory(Path.Combine(m_Dir, "show"));
            return Show.New(m_Dir, "show", new List<ShowDrive>(), null, false);
        }

        public void Dispose()
        {
            if (Directory.Exists(m_Dir))
                Directory.Delete(m_Dir, true);
        }

        [Fact]
        public void ListsSavedToTheShowComeBackOnRestore()
        {
            Show show = NewShow();
            var model = new MainModel(2, 1, 4, 2);
            model.Restore(show, 2);
            Assert.Equal(2, model.Clips.Count);
            Assert.Single(model.Playlists);
            Assert.Single(model.TagsCollection);

            model.Clips.Clear();
            model.Playlists[0].Add(new PlayListItem("/media/b.mov", 30.0, "1", "b", 0.0, 5.0, 1.0, 4.0));
            model.Playlists[0].SaveToDisk();
            model.TagsCollection[0][3].Name = "goal, \"far\"";
            model.TagsCollection[0].Modified = true;
            model.SaveBucket();

            var restored = new MainModel(2, 1, 4, 2);
            restored.Restore(Show.Load(m_Dir, "show"), 2);
            Assert.Empty(restored.Clips);
            Assert.Equal(4.0, restored.Playlists[0][0].OutTimecode);
            Assert.Equal("goal, \"far\"", restored.TagsCollection[0][3].Name);
        }

        [Fact]
        public void OutputBIsOnTheShowsListsThatStoreSaves()
        {
            var model = new MainModel(2, 2, 4, 2);
            model.Restore(NewShow(), 2);
            Assert.NotEqual(-1, model.Clips.IndexOf(model.Output(1).Clips));
            Assert.NotEqual(-1, model.Playlists.IndexOf(model.Output(1).Playlist));
        }

        [Fact]
        public void WithNoShowTheListsStartAsANewShowsAndArentKept()
        {
            var model = new MainModel(2, 1, 4, 2);
            model.Restore(null, 2);
            Assert.Equal(2, model.Clips.Count);
            Assert.Single(model.Playlists);
            Assert.Single(model.TagsCollection);
            model.SaveBucket();
            model.StoreRecordingState(false);
        }

        [Fact]
        public void SavedClipLoadsBackWithItsPointsAndAliases()
        {
            var clip = new Clip("/media/a.mov", 30.0, 0.0, 40.0, 10.0, 20.0, "cam");
            var xml = new XElement("clip");
            clip.Save(null, xml);

            Clip loaded = Clip.Load(xml);
            Assert.Equal("/media/a.mov", loaded.FilePath);
            Assert.Equal(10.0, loaded.InTC);
            Assert.Equal(20.0, loaded.OutTC);
            Assert.Equal(40.0, loaded.EndTC);
            Assert.Equal("cam", loaded.Aliases[1]);
        }

        [Fact]
        public void TagsCsvWithAShortRowDoesNotLoad()
        {
            Show show = NewShow();
            File.WriteAllText(Path.Combine(show.GetSessionPathOnDrive(0), "TagsList.csv"), "Tags 1,goal,save\n");
            var tags = new ObservableCollection<Tags> { new Tags("Tags 1", 0) };

            Assert.False(new Tags(string.Empty, -1).LoadFromDisk(show, tags));
        }
    }
}
