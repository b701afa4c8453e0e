using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Components.UI.RemoteStreaming;
using Components.UI.RemoteStreaming.Plugins;
using Components.UI.RemoteStreaming.ViewModels;
using FrameWork.Communication3.CLR;
using Xunit;

namespace Components.UI.RemoteStreaming.Tests
{
    public class StreamingTests
    {
        class Handler : CommunicationsServerInterface
        {
            public readonly BlockingCollection<string> Received = new BlockingCollection<string>();
            public override void ProcessXml(Xml p_msg) { Received.Add(p_msg.GetDataString()); }
        }

        [Fact]
        public void StreamCommandWithoutASelectedConnectionSendsNothingToTheEngine()
        {
            StreamingConfiguration.ConnectionPresetCollection.Clear();
            StreamController controller = new StreamController(0);
            Assert.False(controller.CanStream);
            using (Handler engine = new Handler())
            using (new Server("streaming|0:command", engine))
            {
                controller.StreamCommand.Execute(null);
                Assert.False(controller.IsStreaming);
                Assert.False(StreamingConfiguration.ToggleStreaming(controller, true, EncoderType.ePipe));
                string text;
                Assert.False(engine.Received.TryTake(out text, 500));
            }
        }

        // The constructor of a connection preset can't run under Mono: the lambdas of
        // StreamConnectionPreset share one cache class that also holds a WPF delegate type. The
        // preset is made without it, with the plug-in and selection that the program gives it.
        [Fact]
        public void ConnectionWithAnEmptyUrlIsRefusedAndOneWithAnRtmpUrlIsSentToTheEngine()
        {
            StreamingConfiguration.ConnectionPresetCollection.Clear();
            var preset = (StreamConnectionPreset)FormatterServices.GetUninitializedObject(typeof(StreamConnectionPreset));
            typeof(StreamConnectionPreset).BaseType.GetConstructor(Type.EmptyTypes).Invoke(preset, null);
            preset.Plugin = new CustomPlugin();
            preset.Identifier = Guid.NewGuid();
            preset.IsSelected = true;
            StreamController controller = new StreamController(0);
            controller.SelectedProfile = new StreamingProfile();
            Assert.True(controller.SelectedProfile.TryLoad(ReadStockProfiles().Elements("profile").First()));
            // The channel holds the preset itself, and the configuration's list takes it without a
            // change notice, on which the channels of other tests would clone it.
            controller.ConnectionPresetCollection.Add(preset);
            ((IList<StreamConnectionPreset>)typeof(Collection<StreamConnectionPreset>).GetProperty("Items", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(StreamingConfiguration.ConnectionPresetCollection)).Add(preset);

            Assert.False(controller.StreamArgumentsValid());
            preset.BroadcastURL = "rtmp://localhost/live";
            using (Handler engine = new Handler())
            using (new Server("streaming|0:command", engine))
            {
                Assert.True(StreamingConfiguration.ToggleStreaming(controller, true, EncoderType.ePipe));
                string text;
                Assert.True(engine.Received.TryTake(out text, 5000));
                Assert.Equal("rtmp://localhost/live/", (string)XElement.Parse(text).Descendants("url").Single());
            }
        }

        [Fact]
        public void ProfileSavedLoadsBackWithItsSettings()
        {
            StreamingProfile profile = new StreamingProfile();
            XElement stock = ReadStockProfiles().Elements("profile").First();
            Assert.True(profile.TryLoad(stock));
            profile.DisplayName = "My profile";
            profile.Identifier = Guid.NewGuid();
            profile.VideoBitrate = 4500;
            profile.Level = "5.0";
            profile.BroadcastFormat = BroadcastFormat.PAL;
            profile.IsDefault = true;
            profile.MaxChannelInstances = 2;

            StreamingProfile loaded = new StreamingProfile();
            Assert.True(loaded.TryLoad(profile.Save()));
            Assert.Equal("My profile", loaded.DisplayName);
            Assert.Equal(profile.Identifier, loaded.Identifier);
            Assert.Equal(4500, loaded.VideoBitrate);
            Assert.Equal(profile.Framesize.FrameWidth, loaded.Framesize.FrameWidth);
            Assert.Equal(profile.Profile, loaded.Profile);
            // A level outside the H.264 levels the encoder takes is saved as 3.1.
            Assert.Equal("3.1", loaded.Level);
            Assert.Equal(BroadcastFormat.PAL, loaded.BroadcastFormat);
            Assert.True(loaded.IsDefault);
            Assert.Equal(2, loaded.MaxChannelInstances);
        }

        // The encoder reads the frame rate with a decimal point, whatever the machine's culture.
        [Fact]
        public void FrameRateForTheEncoderHasAPointUnderACommaCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                StreamingProfile profile = new StreamingProfile();
                profile.SetToDefaults();
                Assert.Equal("29.97", (string)profile.GenerateStreamElement().Descendants("frame_rate").Single());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void EveryStockProfileLoads()
        {
            XElement stock = ReadStockProfiles();
            Assert.NotEmpty(stock.Elements("profile"));
            Assert.All(stock.Elements("profile"), element => Assert.True(new StreamingProfile().TryLoad(element)));
        }

        // The video format dialog's preset buttons and fields edit the controller.
        [Fact]
        public void VideoFormatPresetPickedIsCopiedAndAnEditThatMatchesNoPresetIsCustom()
        {
            VideoFormatController controller = VideoFormatController.CreateController();
            Assert.True(controller.MediumFormat.IsSelected);
            controller.HighFormat.IsSelected = true;
            Assert.False(controller.MediumFormat.IsSelected);
            Assert.False(controller.IsCustomFormatSelected);
            Assert.Equal(controller.HighFormat.VideoBitrate, controller.CurrentFormat.VideoBitrate);
            Assert.Equal(controller.HighFormat.SelectedAudioBitrate, controller.CurrentFormat.SelectedAudioBitrate);

            controller.CurrentFormat.VideoBitrate = 1234;
            Assert.True(controller.IsCustomFormatSelected);
            Assert.False(controller.HighFormat.IsSelected);
        }

        // A bound view refreshes on the name of the property it binds to.
        [Fact]
        public void ChannelFormatChangeIsNotifiedUnderItsPropertyName()
        {
            var channel = new PluginChannel();
            var names = new List<string>();
            ((System.ComponentModel.INotifyPropertyChanged)channel).PropertyChanged += (sender, e) => names.Add(e.PropertyName);
            channel.Foramt = "description";
            Assert.Equal(new[] { nameof(PluginChannel.Foramt) }, names);
            Assert.Equal("description", channel.GetPropertyValue(nameof(PluginChannel.Foramt)));
        }

        [Fact]
        public void SigningInLeavesSsl3OffForTheProcess()
        {
            var preset = (StreamConnectionPreset)FormatterServices.GetUninitializedObject(typeof(StreamConnectionPreset));
            typeof(StreamConnectionPreset).BaseType.GetConstructor(Type.EmptyTypes).Invoke(preset, null);
            SecurityProtocolType protocols = ServicePointManager.SecurityProtocol;
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                new RestreamPlugin().AuthenticatePreset(preset, null);
                Assert.Equal((SecurityProtocolType)0, ServicePointManager.SecurityProtocol & SecurityProtocolType.Ssl3);
                Assert.Equal(SecurityProtocolType.Tls12, ServicePointManager.SecurityProtocol & SecurityProtocolType.Tls12);
            }
            finally
            {
                ServicePointManager.SecurityProtocol = protocols;
            }
        }

        // The default.nspc that StreamingConfiguration reads from the assembly's resources.
        static XElement ReadStockProfiles()
        {
            var assembly = typeof(StreamingConfiguration).Assembly;
            using (Stream resources = assembly.GetManifestResourceStream("Components.UI.RemoteStreaming.g.resources"))
            using (var reader = new ResourceReader(resources))
            {
                string type;
                byte[] data;
                reader.GetResourceData("default.nspc", out type, out data);
                // A stream resource is stored with its length first.
                using (var stream = new MemoryStream(data, 4, data.Length - 4))
                    return XElement.Load(stream);
            }
        }
    }
}
