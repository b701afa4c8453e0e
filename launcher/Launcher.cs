// Does the native launcher's part: takes which program and its param, writes the shared state Launcher.configuration,
// ends the process on <exit/> to Application.Launcher, sends the program's <config> (<part>.config.xml beside it) to
// the command input its param names once that answers, and calls that program's static zennonia_launch(param).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using FrameWork.Communication3.CLR;
using FrameWork.Communication4.CLR;
using FrameWork.Versions.CLR;
using LauncherConfiguration = FrameWork.Data.Launcher.configuration;

namespace Launcher
{
    public static class Program
    {
        /// <summary>Each hosted program: its part number, and the type holding its zennonia_launch.</summary>
        static readonly Dictionary<string, string> Programs = new Dictionary<string, string>
        {
            { "007", "Modules2.ListMedia.Main, Modules2.ListMedia" },
            { "011", "RemoteCapture.App, RemoteCapture" },
            { "017", "Modules2.Replay.WPF.App, Modules2.Replay.WPF" },
            { "026", "Modules.UI.TApp, Modules.UI" },
            { "028", "Application.UI.NDIRouting.App, Application.UI.NDIRouting" },
        };

        static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>The launcher's node of the settings file beside it.</summary>
        static XElement Settings
        {
            get { return XElement.Load(Path.Combine(Folder, Access.SettingsFileName)).Element("launcher"); }
        }

        static Server s_exitServer;

        static int Main(string[] args)
        {
            string type;
            if (args.Length != 2 || !Programs.TryGetValue(args[0], out type))
            {
                Console.Error.WriteLine("usage: Launcher <" + string.Join("|", Programs.Keys) + "> <param xml>");
                return 1;
            }
            WriteConfiguration();
            s_exitServer = new Server("Application.Launcher", new ExitServer());
            if (File.Exists(Path.Combine(Folder, args[0] + ".config.xml")))
                new Thread(() => SendConfig(args[0], args[1])) { IsBackground = true }.Start();
            Type.GetType(type, true).GetMethod("zennonia_launch").Invoke(null, new object[] { args[1] });
            return 0;
        }

        /// <summary>
        /// Writes Launcher.configuration: the session, the product's names, the video and audio format, a
        /// directory pair a tag of the settings' directories, each folder created when missing, and the settings'
        /// defined constants.
        /// </summary>
        public static void WriteConfiguration()
        {
            XElement launcher = Settings, video = launcher.Element("video_settings"), audio = launcher.Element("audio_settings");
            using (StateData<LauncherConfiguration.Builder> state = new StateData<LauncherConfiguration.Builder>("Launcher.configuration", LauncherConfiguration.CreateBuilder()))
            {
                state.GetData().Clear()
                    .SetSessionName((string)launcher.Element("session_name"))
                    .SetSessionTag((string)launcher.Element("session_tag"))
                    .SetProductLongName(Access.Setting("/product/verbose_name"))
                    .SetProductShortName(Access.ProductName())
                    .SetProductModelName(Access.Setting("/product/type"))
                    .SetProductVersion(Access.Setting("/product/version_id"))
                    .SetVideoSettings(LauncherConfiguration.Types.video_settings_type.CreateBuilder()
                        .SetXres((int)video.Element("xres")).SetYres((int)video.Element("yres"))
                        .SetFrameRate(LauncherConfiguration.Types.video_settings_type.Types.frame_rate_type.CreateBuilder()
                            .SetN((int)video.Element("frame_rate").Element("n")).SetD((int)video.Element("frame_rate").Element("d")))
                        .SetFielded((bool)video.Element("fielded")).SetAspectRatio((float)video.Element("aspect_ratio")))
                    .SetAudioSettings(LauncherConfiguration.Types.audio_settings_type.CreateBuilder()
                        .SetSampleRate((int)audio.Element("sample_rate")).SetNoChannels((int)audio.Element("no_channels")))
                    .AddRangeDirectoryPair(launcher.Element("directories").Elements().Select(dir => LauncherConfiguration.Types.directory_pair_type.CreateBuilder()
                        .SetTag(dir.Name.LocalName).AddPaths(Directory.CreateDirectory(Path.Combine(Folder, dir.Value)).FullName).Build()))
                    .AddRangeDefinedConstant(launcher.Element("constants").Elements("define").Select(define => LauncherConfiguration.Types.defined_constant_type.CreateBuilder()
                        .SetName((string)define.Attribute("key")).SetValue((string)define.Attribute("value")).Build()));
                state.Changed();
            }
        }

        /// <summary>
        /// Sends the part's config to the command input that the param names, once a server holds that name;
        /// session_name and session_tag, where the config has them, are the launcher's session.
        /// </summary>
        public static void SendConfig(string part, string param)
        {
            XElement config = XElement.Load(Path.Combine(Folder, part + ".config.xml")), launcher = Settings;
            string input = (string)XElement.Parse(param).Elements("input").First(e => (string)e.Attribute("type") == "command").Attribute("name");
            foreach (XAttribute session in config.Attributes().Where(a => a.Name == "session_name" || a.Name == "session_tag"))
                session.Value = (string)launcher.Element(session.Name);
            while (true)
            {
                using (Xml xml = new Xml(config.ToString()))
                    if (xml.Send(input)) return;
                Thread.Sleep(100);
            }
        }

        /// <summary>Application.Launcher: a program that closes or aborts sends &lt;exit/&gt; here, which ends the process.</summary>
        class ExitServer : CommunicationsServerInterface
        {
            public override void ProcessXml(Xml p_msg)
            {
                if (XElement.Parse(p_msg.GetDataString()).Name == "exit") Environment.Exit(0);
            }
        }
    }
}
