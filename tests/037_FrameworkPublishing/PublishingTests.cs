using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using System.Xml.Linq;
using Components.UI.Config;
using Framework.Publishing;
using Framework.Publishing.Descriptors;
using Xunit;

namespace Framework.Publishing.Tests
{
    // One class: the managers are static, so these tests must not run side by side.
    public class PublishingTests : IDisposable
    {
        static readonly Guid TranscodeSite = new Guid("abf11f03-d5b5-4b85-bcb7-ea4451d95579");
        readonly string folder = Path.Combine(Path.GetTempPath(), "publishing-" + Guid.NewGuid().ToString("N"));

        public PublishingTests()
        {
            Directory.CreateDirectory(folder);
            DirectoryProperties.SetProperties(DirectoryProperties.ShortcutType.eAppData_local_dir, folder);
            PublishingServices.Initialize();
        }

        public void Dispose()
        {
            PublishingServices.IsProcessing = false;
            Directory.Delete(folder, true);
        }

        Account AddExportAccount(string destination)
        {
            Account account = PublishingServices.AddNewAccount(SiteManager.Find(TranscodeSite));
            account.RemoteMediaLocation = destination;
            account.SelectedEncodingGroup = PublishingServices.RenderPresets.First(group => group.Name == "Same as Source");
            return account;
        }

        [Fact]
        public void AccountsAreSavedEncryptedAndLoadedBackInOrder()
        {
            Site share;
            Site.TryLoad(XElement.Parse("<site name=\"Share\" id=\"" + Guid.NewGuid() + "\" location=\"Share/plugin.exe\" configure=\"http://localhost/share\"/>"), out share);
            SiteManager.Sites.Add(share);
            Account shared = PublishingServices.AddNewAccount(share);
            Account first = AddExportAccount(Path.Combine(folder, "first"));
            Account account = AddExportAccount(Path.Combine(folder, "out"));
            account.UserName = "producer";
            account.Auth = "s3cret-pass";
            Assert.True(PublishingServices.Save());

            string saved = File.ReadAllText(Path.Combine(folder, "Publishing.xml"));
            Assert.DoesNotContain("producer", saved);
            Assert.DoesNotContain("s3cret-pass", saved);

            PublishingServices.Initialize();
            Assert.Equal(new[] { account.ID, first.ID, shared.ID }, AccountManager.Accounts.Select(item => item.ID));
            Assert.Equal("http://localhost/share", AccountManager.Find(shared.ID).ConfigureURL);
            Account loaded = AccountManager.Find(account.ID);
            Assert.NotSame(account, loaded);
            Assert.Equal("producer", loaded.UserName);
            Assert.Equal("s3cret-pass", loaded.Auth);
            Assert.Equal("Transcode Preset 1", loaded.PresetName);
            Assert.Equal("Same as Source", loaded.SelectedEncoding.Name);
        }

        // The queue's items (QueueItem, MediaInfo) hold WPF images and can't load under Mono: the
        // processor's step for one selected account of an item is what is run here.
        [Fact]
        public void QueuedFileIsCopiedToTheExportFolder()
        {
            string source = Path.Combine(folder, "clip.mov");
            File.WriteAllBytes(source, new byte[] { 1, 2, 3, 4, 5 });
            string destination = Path.Combine(folder, "exported");
            var info = new AccountInfo { ID = AddExportAccount(destination).ID, IsSelected = true };
            double transcoded = 0;

            Assert.True(PublishingServices.Publish(info, source, "clip", "", progress => transcoded = progress));

            Assert.Equal(ProcessingState.Complete, info.State);
            Assert.Equal(1.0, transcoded);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, File.ReadAllBytes(Path.Combine(destination, "clip.mov")));
            Assert.Equal(Path.Combine(destination, "clip.mov"), info.ProcessedLocation);
        }

        // The read-only "Export Media File" entry an item gets when no account fits it.
        [Fact]
        public void ExportMediaFileEntryCopiesToTheDefaultExportFolder()
        {
            string source = Path.Combine(folder, "still.png");
            File.WriteAllBytes(source, new byte[] { 1, 2, 3 });
            var info = new AccountInfo { PresetName = "Export Media File", IsReadOnly = true, IsSelected = true };

            Assert.True(PublishingServices.Publish(info, source, "still", "", progress => { }));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(folder, "Export", "still.png")));
        }

        // Publish started with AutoShutOff turns itself off once nothing is left; the processor's
        // change reaches the queue's dispatcher, where the windows set their Publish buttons.
        [Fact]
        public void ProcessingTurnsItselfOffOnTheQueueDispatcher()
        {
            Dispatcher queueDispatcher = QueueManager.gDispatcher, dispatcher = Dispatcher.CurrentDispatcher;
            QueueManager.gDispatcher = dispatcher;
            var frame = new DispatcherFrame();
            int changes = 0;
            bool onDispatcher = true;
            EventHandler changed = (sender, e) =>
            {
                onDispatcher &= dispatcher.CheckAccess();
                changes++;
                frame.Continue = PublishingServices.IsProcessing;
            };
            PublishingServices.ProcessingStateChanged += changed;
            try
            {
                PublishingServices.AutoShutOff = true;
                PublishingServices.IsProcessing = true;
                using (new Timer(state => dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() => frame.Continue = false)), null, 10000, Timeout.Infinite))
                    Dispatcher.PushFrame(frame);

                Assert.True(onDispatcher);
                Assert.Equal(2, changes);
                Assert.False(PublishingServices.IsProcessing || PublishingServices.AutoShutOff);
            }
            finally
            {
                PublishingServices.ProcessingStateChanged -= changed;
                QueueManager.gDispatcher = queueDispatcher;
            }
        }

        // Publish turned on with nothing queued (no AutoShutOff) stays on and takes what is queued
        // afterwards without a new LaunchProcessor, as a share queues a still: here an import item
        // loaded into the list, which ends Failed as no transcoder is here.
        [Fact]
        public void ProcessingThatIsOnTakesWhatIsQueuedLater()
        {
            PublishingServices.AutoShutOff = false;
            PublishingServices.IsProcessing = true;
            Thread.Sleep(500);
            var queued = new ImportItem(Path.Combine(folder, "clip.mov"), Path.Combine(folder, "imported")) { State = ProcessingState.Configured };
            ImportManager.Load(new XElement("ImportItems", queued.Serialize()));

            for (int wait = 0; wait < 100 && ImportManager.ImportItems[0].State == ProcessingState.Configured; wait++)
                Thread.Sleep(100);
            Assert.Equal(ProcessingState.Failed, ImportManager.ImportItems[0].State);
            Assert.True(PublishingServices.IsProcessing);
            PublishingServices.IsProcessing = false;
            Thread.Sleep(500); // the processor saves and ends before Dispose deletes the folder
        }

        // The transcoder is an outside program: a script in its place records the arguments it is
        // given, in the form 026's importer passes (source, target, then options). It waits a
        // second because Transcoder sets the running program's priority.
        [Fact]
        public void TranscoderGetsSourceTargetThenOptionsAndAFailureNamesNoFile()
        {
            string source = Path.Combine(folder, "clip.mov");
            File.WriteAllBytes(source, new byte[] { 1 });
            Account account = AddExportAccount(Path.Combine(folder, "exported"));
            account.SelectedEncodingGroup = PublishingServices.RenderPresets.First(group => group.Name == "M4V (H.264)");
            account.SelectedEncoding = account.SelectedEncodingGroup.Collection.First(format => format.Name == "5 Mbps");
            string target = Path.Combine(folder, "exported", "clip.m4v");
            var failed = new AccountInfo { ID = account.ID, IsSelected = true };

            Assert.False(PublishingServices.Publish(failed, source, "clip", "", progress => { }));
            Assert.Null(failed.ProcessedLocation);

            // Where Transcoder looks: the base folder's text with "./Application.Transcoder.<bits>.exe"
            // after it (under xunit here the base folder has no trailing separator).
            string transcoder = Path.GetFullPath(AssemblyResolver.BaseDirectory + "./Application.Transcoder." + (IntPtr.Size == 8 ? "x64" : "x86") + ".exe");
            Directory.CreateDirectory(Path.GetDirectoryName(transcoder));
            string arguments = Path.Combine(folder, "arguments");
            File.WriteAllText(transcoder, "#!/bin/sh\nsleep 1\nprintf '%s|' \"$@\" > '" + arguments + "'\ncp \"$1\" \"$2\"\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + transcoder + "\"").WaitForExit();
            try
            {
                var info = new AccountInfo { ID = account.ID, IsSelected = true };
                Assert.True(PublishingServices.Publish(info, source, "clip", "", progress => { }));
                Assert.Equal(source + "|" + target + "|-c:v|libx264|-b:v|5M|-c:a|aac|", File.ReadAllText(arguments));
                Assert.Equal(target, info.ProcessedLocation);
            }
            finally
            {
                File.Delete(transcoder);
            }
        }

        // Serialize writes numbers invariantly; a machine with a comma decimal separator reads
        // them back unchanged.
        [Fact]
        public void SavedNumbersReadBackUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                SiteMediaFormatConstraints limits;
                Assert.True(SiteMediaFormatConstraints.TryLoad(new SiteMediaFormatConstraints { MaxDuration = 2.5, MaxFileSize = 1.5 }.Serialize(), out limits));
                Assert.Equal(2.5, limits.MaxDuration);
                Assert.Equal(1.5, limits.MaxFileSize);

                ProgressItem progress;
                Assert.True(ProgressItem.TryLoad(new ProgressItem { Progress = 0.5 }.Serialize(), out progress));
                Assert.Equal(0.5, progress.Progress);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void StillsAutoUploadTurnedOffIsRestored()
        {
            try
            {
                QueueManager.AutoUploadStills = false;
                XElement saved = QueueManager.Serialize();
                QueueManager.AutoUploadStills = true;
                QueueManager.Load(saved);
                Assert.False(QueueManager.AutoUploadStills);
            }
            finally
            {
                QueueManager.AutoUploadStills = true;
            }
        }

        // An import item keeps the ID it is given or reloaded with; a second item loaded with an
        // ID already in use gets another one.
        [Fact]
        public void ImportItemIdsStayAsGivenAndUnique()
        {
            var item = new ImportItem(Path.Combine(folder, "clip.mov"), folder);
            Guid id = Guid.NewGuid();
            item.ID = id;
            item.Reload(item.Serialize());
            Assert.Equal(id, item.ID);
            Assert.NotEqual(id, ImportItem.Create(item.Serialize()).ID);
        }

        // A new account row may be allowed to choose before any media type is given to it.
        [Fact]
        public void ClipsMediaTypeSelectedReadsBeforeAnyMediaTypeIsGiven()
        {
            var info = new AccountInfo { CanSetMediaType = true };
            Assert.False(info.ClipsMediaTypeSelected);
            info.MediaType = MediaType.Clips;
            Assert.True(info.ClipsMediaTypeSelected);
        }

        [Fact]
        public void UploadFailsWhenTheSitePluginIsMissing()
        {
            string source = Path.Combine(folder, "clip.mov");
            File.WriteAllBytes(source, new byte[] { 1 });
            var site = new Site("Share", "Share/missing-plugin.exe");
            SiteManager.Sites.Add(site);
            Account account = PublishingServices.AddNewAccount(site);
            var info = new AccountInfo { ID = account.ID, IsSelected = true };

            Assert.False(PublishingServices.Publish(info, source, "clip", "", progress => { }));
            Assert.Equal(ProcessingState.Failed, info.State);
            Assert.True(info.HasError);
        }
    }
}
