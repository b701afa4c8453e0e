using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Xml.Linq;
using FrameWork.Communication3.CLR;
using Xunit;

namespace Components.UI.IsoMonitors.Tests
{
    // IsoMonitorData (UIPropertyMetadata) and ColumnNumToIsoTypeConverter (Application.Current) need
    // PresentationCore/PresentationFramework, which Mono lacks: these tests follow the freeze
    // commands that the monitors' context menus and decks bind to.
    public class IsoMonitorsTests
    {
        class Handler : CommunicationsServerInterface
        {
            public readonly BlockingCollection<string> Received = new BlockingCollection<string>();
            public override void ProcessXml(Xml p_msg) { Received.Add(p_msg.GetDataString()); }
        }

        static string[] Frozen(string xml)
        {
            return XElement.Parse(xml).Descendants("physical_input").Select(e => (string)e.Attribute("physical_input_number") + "=" + (string)e.Attribute("frozen")).ToArray();
        }

        [Fact]
        public void FreezingAnInputSendsTheFrozenStateOfEveryInput()
        {
            string server = "test|IsoFreeze" + Guid.NewGuid().ToString("N");
            using (var handler = new Handler())
            using (new Server(server, handler))
            {
                var master = new FreezeCommandMaster(server);
                master.FreezeInputCommand.Execute("1");
                string text;
                Assert.True(handler.Received.TryTake(out text, 5000));
                Assert.Equal(new[] { "0=false", "1=true" }, Frozen(text));

                // An input already frozen sends nothing; live and toggle send the new states.
                master.FreezeInputCommand.Execute("1");
                Assert.False(handler.Received.TryTake(out text, 500));
                master.Toggle_Freeze_Live_Input.Execute(0);
                Assert.True(handler.Received.TryTake(out text, 5000));
                Assert.Equal(new[] { "0=true", "1=true" }, Frozen(text));
                master.LiveInputCommand.Execute("1");
                Assert.True(handler.Received.TryTake(out text, 5000));
                Assert.Equal(new[] { "0=true", "1=false" }, Frozen(text));
                Assert.Equal(new[] { true, false }, master.Frozen_State_Collection.ToArray());
            }
        }

        [Fact]
        public void LiveOnAnInputThatIsNotFrozenSendsNothing()
        {
            string server = "test|IsoLive" + Guid.NewGuid().ToString("N");
            using (var handler = new Handler())
            using (new Server(server, handler))
            {
                var master = new FreezeCommandMaster(server);
                master.LiveInputCommand.Execute("3");
                string text;
                Assert.False(handler.Received.TryTake(out text, 500));
                Assert.Equal(4, master.Frozen_State_Collection.Count);
            }
        }
    }
}
