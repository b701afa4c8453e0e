using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Components.UI.Config.Config2;
using FrameWork.Communication3.CLR;
using Modules2.ListMedia;
using Xunit;

namespace Modules2.ListMedia.Tests
{
    public class ListMediaTests
    {
        class HttpServer : CommunicationsServerInterface
        {
            public readonly BlockingCollection<string> Received = new BlockingCollection<string>();
            public override void ProcessXml(Xml p_msg) { Received.Add(p_msg.GetDataString()); }
        }

        static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "listmedia" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        static void Touch(string path) { Directory.CreateDirectory(Path.GetDirectoryName(path)); File.WriteAllText(path, ""); }

        /// <summary>Starts the module as the launcher does, on its own thread, and waits until its server answers.</summary>
        static Thread Launch(string param, string name)
        {
            Thread module = new Thread(() => Main.zennonia_launch(param)) { IsBackground = true };
            module.Start();
            Assert.True(SpinWait.SpinUntil(() => new Xml("<ping/>").Send(name), 5000));
            return module;
        }

        [Fact]
        public void ModuleListsMediaOfEachKindToHttpServerUntilExit()
        {
            string folder = NewFolder();
            Touch(Path.Combine(folder, "clips", "a.mp4"));
            Touch(Path.Combine(folder, "clips", "day2", "b.avi"));
            Touch(Path.Combine(folder, "clips", "notes.txt"));
            Touch(Path.Combine(folder, "stills", "c.png"));
            Touch(Path.Combine(folder, "audio", "d.wav"));
            string name = "ListMedia" + Guid.NewGuid().ToString("N") + ":command";
            // "%AppDir%\" paths keep the rest relative, and each drive's root is put before it.
            string dir = "%AppDir%\\" + folder.Substring(Path.GetPathRoot(folder).Length);

            using (HttpServer http = new HttpServer())
            using (new Server("HttpServer:command", http))
            {
                Thread module = Launch("<module><input type=\"command\" name=\"" + name + "\" /></module>", name);
                Assert.True(new Xml("<config session_name=\"s\"><directories>"
                    + "<dir tag=\"clips\" path=\"" + dir + "/clips\" /><dir tag=\"stills\" path=\"" + dir + "/stills\" />"
                    + "<dir tag=\"audio\" path=\"" + dir + "/audio\" /></directories></config>").Send(name));

                string answer;
                Assert.True(http.Received.TryTake(out answer, 10000));
                ILookup<string, string> listed = XElement.Parse(answer).Elements().ToLookup(e => e.Name.LocalName, e => (string)e.Attribute("path"));
                Assert.Equal(new[] { "a.mp4", "b.avi" }, listed["video"].Select(Path.GetFileName).Distinct().OrderBy(f => f));
                Assert.Equal(new[] { "c.png" }, listed["still"].Select(Path.GetFileName).Distinct());
                Assert.Equal(new[] { "d.wav" }, listed["audio"].Select(Path.GetFileName).Distinct());

                Assert.True(module.IsAlive);
                Assert.True(new Xml("<exit/>").Send(name));
                Assert.True(module.Join(5000));
            }
        }

        // Drives without the sessions folder are passed over, and each config gets a listing of its own.
        [Fact]
        public void ListingIsSentWithoutASessionsFolderAndIsNotRepeatedByTheNextConfig()
        {
            string folder = NewFolder();
            Touch(Path.Combine(folder, "clips", "a.mp4"));
            string name = "ListMedia" + Guid.NewGuid().ToString("N") + ":command";
            string dir = "%AppDir%\\" + folder.Substring(Path.GetPathRoot(folder).Length);
            string config = "<config session_name=\"s\"><directories><dir tag=\"clips\" path=\"" + dir + "/clips\" />"
                + "<dir tag=\"sessions\" path=\"%AppDir%\\missing" + Guid.NewGuid().ToString("N") + "\" /></directories></config>";

            using (HttpServer http = new HttpServer())
            using (new Server("HttpServer:command", http))
            {
                Thread module = Launch("<module><input type=\"command\" name=\"" + name + "\" /></module>", name);
                string first, second;
                Assert.True(new Xml(config).Send(name));
                Assert.True(http.Received.TryTake(out first, 10000));
                Assert.True(new Xml(config).Send(name));
                Assert.True(http.Received.TryTake(out second, 10000));

                Assert.NotEmpty(XElement.Parse(first).Elements("video"));
                Assert.Equal(XElement.Parse(first).Elements().Count(), XElement.Parse(second).Elements().Count());

                Assert.True(new Xml("<exit/>").Send(name));
                Assert.True(module.Join(5000));
            }
        }

        [Fact]
        public void ParamWithoutCommandInputStillWaitsAndMalformedParamThrows()
        {
            Assert.Throws<System.Xml.XmlException>(() => Main.zennonia_launch("<module><input"));

            // With no command input the module's server gets a null name, which the bus holds as "".
            Thread module = Launch("<module><input type=\"video\" name=\"x\" /></module>", "");
            Assert.False(module.Join(500));
            Assert.True(new Xml("<exit/>").Send(""));
            Assert.True(module.Join(5000));
        }

        [Fact]
        public void SessionCliplistKeepsWellFormedClipsWithTicksFromStart()
        {
            string sessions = NewFolder();
            Show.New(sessions, "Show1", new List<ShowDrive>(), "", false);
            Session session = new Session(Show.Load(sessions, "Show1"));
            string clip = Path.Combine(sessions, "a.mp4");
            session.CatalogCliplist("ClipList0", XElement.Parse("<cliplist name=\"Goals\">"
                + "<clip id=\"1\" in=\"12.5\" out=\"20\" start=\"10\" frame_rate=\"30\" path=\"" + clip + "\"><setting alias=\"first\" /></clip>"
                + "<clip id=\"2\" in=\"1\" out=\"2\" frame_rate=\"30\" path=\"http://host/b.mp4\" />"
                + "<clip id=\"3\" in=\"1\" out=\"2\" path=\"" + clip + "\" />"
                + "</cliplist>"));

            XElement dir = XElement.Parse(session.ToString()).Element("dir");
            Assert.Equal("Goals", (string)dir.Attribute("name"));
            XElement listed = Assert.Single(dir.Elements("clip"));
            Assert.Equal("1", (string)listed.Attribute("id"));
            Assert.Equal(25000000L, (long)listed.Attribute("in"));
            Assert.Equal(100000000L, (long)listed.Attribute("out"));
            Assert.Equal("first", (string)listed.Attribute("comment"));
        }
    }
}
