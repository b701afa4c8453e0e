using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Components.UI.Config;
using FrameWork.Communication4.CLR;
using FrameWork.Data.WebServer;
using Xunit;

namespace Components.UI.VideoControls.Tests
{
    public class FileListTests
    {
        // The web file browser page (FileList, which TCHDLive attaches) lists each media folder by its
        // kind's extensions: the Clip folder its video files, the Sounds folder its audio files.
        [Fact]
        public void FileBrowserPageListsClipsAndSoundsByTheirExtensions()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fl_" + Guid.NewGuid().ToString("N"));
            string clips = Path.Combine(dir, "clip"), sounds = Path.Combine(dir, "sounds");
            Directory.CreateDirectory(clips);
            Directory.CreateDirectory(sounds);
            foreach (string file in new[] { Path.Combine(clips, "a.mov"), Path.Combine(clips, "b.wav"), Path.Combine(sounds, "c.wav") })
                File.WriteAllText(file, "");
            File.WriteAllText(Path.Combine(dir, "ext.xml"), "<extensions><extension suffix='mov' type='video'/><extension suffix='wav' type='audio'/></extensions>");
            ExtensionHandler.GetExtensionHandler().ParseExtensionsXML(Path.Combine(dir, "ext.xml"));
            DirectoryProperties.SetProperties(DirectoryProperties.ShortcutType.Clip, clips);
            DirectoryProperties.SetProperties(DirectoryProperties.ShortcutType.Sounds, sounds);
            using (var pages = new StateData<dictionary.Builder>("WebServer.page_dictionary", dictionary.CreateBuilder()))
            {
                FileList.AttachToShortcut();
                Assert.True(pages.Sync());
                XElement media = XElement.Parse(pages.GetData().PagesList.Single(p => p.Url == "filebrowser").Content);
                Assert.Equal(new[] { "a" }, media.Element("clip").Elements("file").Select(f => (string)f.Attribute("name")));
                Assert.Equal(new[] { "c" }, media.Element("sounds").Elements("file").Select(f => (string)f.Attribute("name")));
            }
        }
    }
}
