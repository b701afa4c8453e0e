using System;
using System.Collections.Concurrent;
using System.Threading;
using FrameWork.Communication3.CLR;
using FrameWork.Communication3.CLR.Experimental;
using FrameWork.Communication4.CLR;
using Xunit;
using vu_level = FrameWork.Data.AudioMixer.vu_meters.Types.vu_level;

namespace FrameWork.Communication.CLR.Tests
{
    public class BusTests
    {
        class Handler : CommunicationsServerInterface
        {
            public readonly BlockingCollection<string> Received = new BlockingCollection<string>();
            public override void ProcessXml(Xml p_msg) { Received.Add(p_msg.GetDataString()); }
        }

        class Callback : ManagedCallback
        {
            public readonly AutoResetEvent Changes = new AutoResetEvent(false);
            public override void Changed<ValueType>(StateData<ValueType> data) { Changes.Set(); }
        }

        static string NewName(string kind) { return "test|" + kind + Guid.NewGuid().ToString("N") + ":command"; }

        [Fact]
        public void ServerHandlerGetsXmlSentToItsName()
        {
            string name = NewName("server");
            using (Handler handler = new Handler())
            using (new Server(name, handler))
            using (Xml xml = new Xml("<switcher_update input=\"2\" />"))
            {
                Assert.True(xml.Send(name, 5000));
                string text;
                Assert.True(handler.Received.TryTake(out text, 5000));
                Assert.Equal("<switcher_update input=\"2\" />", text);
            }
        }

        [Fact]
        public void CommunicationsServerRaisesReceivedForMessageFromAnother()
        {
            string name = NewName("listener");
            BlockingCollection<string> received = new BlockingCollection<string>();
            using (CommunicationsServer listener = new CommunicationsServer(name))
            using (CommunicationsServer sender = new CommunicationsServer(NewName("sender")))
            {
                listener.CommunicationsReceived += (s, e) => received.Add(e.Message);
                Assert.True(sender.Send("<shutdown />", name));
                string text;
                Assert.True(received.TryTake(out text, 5000));
                Assert.Equal("<shutdown />", text);
                listener.Shutdown();
                Assert.False(sender.Send("<shutdown />", name));
            }
        }

        [Fact]
        public void SendFailsWhenNoServerHoldsTheName()
        {
            string name = NewName("gone");
            using (Handler handler = new Handler())
            using (Xml xml = new Xml("<exit/>"))
            {
                Assert.False(xml.Send(name));
                new Server(name, handler).Dispose();
                Assert.False(xml.Send(name));
                Assert.False(Messenger.Send(vu_level.CreateBuilder(), name));
            }
        }

        // A handler that disposes the received args twice must leave the message's other reference alive.
        [Fact]
        public void MessageEventArgsReleaseTheirMessageOnce()
        {
            using (Xml xml = new Xml("<macro_info name=\"m\" />"))
            {
                xml.AddRef();
                CommunicationsMessageEventArgs args = new CommunicationsMessageEventArgs(xml);
                args.Dispose();
                args.Dispose();
                Assert.Equal("<macro_info name=\"m\" />", xml.GetDataString());
                new CommunicationsMessageEventArgs((Xml)null).Dispose();
            }
        }

        [Fact]
        public unsafe void XmlGivesItsTextInNarrowAndWideCharacters()
        {
            using (Xml xml = new Xml("<exit/>"))
            {
                Assert.Equal("<exit/>", new string(xml.GetDataA()));
                Assert.Equal("<exit/>", new string(xml.GetDataW()));
            }
        }

        [Fact]
        public void XmlTreeReadsBackWhatWasWritten()
        {
            using (XmlTree tree = new XmlTree("<rs_recv_machinelist><rs_recv_machine name=\"cam\" connected=\"false\">on</rs_recv_machine></rs_recv_machinelist>"))
            {
                Assert.Equal("rs_recv_machinelist", tree.Type());
                Assert.Equal(1, tree.NoChildren());
                XmlTree machine = tree.GetChild(0);
                Assert.Equal("rs_recv_machine", machine.Type());
                Assert.Equal("cam", machine.ParameterValue("name"));
                Assert.Equal("", machine.ParameterValue("ip"));
                Assert.Equal("on", machine.Text());
                Assert.Equal("rs_recv_machinelist", machine.GetParent().Type());
                Assert.Null(tree.GetParent());
                tree.AddChild(new XmlTree("<rs_recv_airplay />"));
                Assert.Equal("<rs_recv_machinelist><rs_recv_machine name=\"cam\" connected=\"false\">on</rs_recv_machine><rs_recv_airplay /></rs_recv_machinelist>", tree.GetOutput());
            }
        }

        [Fact]
        public void PullMergesPushedBytesIntoItsBuilder()
        {
            string name = NewName("pull");
            using (Pull<vu_level.Builder> pull = new Pull<vu_level.Builder>(name, vu_level.CreateBuilder().AddLevel(0.25f)))
            {
                Assert.False(pull.CheckForUpdate(0));
                Assert.True(Messenger.Send(vu_level.CreateBuilder().SetIsMuted(true).AddLevel(0.5f), name));
                Assert.True(pull.CheckForUpdate(5000));
                Assert.True(pull.GetData().IsMuted);
                Assert.Equal(new[] { 0.25f, 0.5f }, pull.GetData().LevelList);
            }
        }

        [Fact]
        public void StateDataRejectsStaleWriteAndTellsCallbackOfChange()
        {
            string name = "test.state" + Guid.NewGuid().ToString("N");
            using (Callback callback = new Callback())
            using (StateData<vu_level.Builder> first = new StateData<vu_level.Builder>(name, vu_level.CreateBuilder(), callback))
            using (StateData<vu_level.Builder> second = new StateData<vu_level.Builder>(name, vu_level.CreateBuilder()))
            {
                Assert.True(first.RequiresRestoreDefaults());
                second.GetData().SetIsMuted(true);
                Assert.True(second.ChangedAndSync());
                Assert.True(first.SyncNeeded());
                Assert.True(callback.Changes.WaitOne(5000));

                first.GetData().AddLevel(1f);
                Assert.False(first.ChangedAndSync());
                Assert.True(first.GetData().IsMuted);
                Assert.Empty(first.GetData().LevelList);
                first.GetData().AddLevel(1f);
                Assert.True(first.ChangedAndSync());

                Assert.True(second.Sync());
                Assert.Equal(new[] { 1f }, second.GetData().LevelList);
            }
        }

        [Fact]
        public void NonblockingStateSyncsOnceForEachChangeElsewhere()
        {
            string name = "test.state" + Guid.NewGuid().ToString("N");
            using (StateDataNonblocking<vu_level.Builder> state = new StateDataNonblocking<vu_level.Builder>(name, vu_level.CreateBuilder()))
            using (StateData<vu_level.Builder> other = new StateData<vu_level.Builder>(name, vu_level.CreateBuilder()))
            {
                other.GetData().SetIsMuted(true);
                Assert.True(other.ChangedAndSync());
                Assert.True(state.SyncNeeded());
                Assert.True(state.Sync());
                Assert.True(state.GetData().IsMuted);

                Assert.False(state.SyncNeeded());
                state.GetData().AddLevel(1f);
                Assert.False(state.Sync());
                Assert.Equal(new[] { 1f }, state.GetData().LevelList);
            }
        }
    }
}
