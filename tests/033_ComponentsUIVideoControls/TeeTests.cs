using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Xml.Linq;
using Components.UI.VideoControls.Entities;
using FrameWork.Communication3.CLR;
using Xunit;

namespace Components.UI.VideoControls.Tests
{
    // The router controllers (Application.Current, or 018's view models), the net inputs
    // (Application.Current) and the transition pickers (WPF elements) can't be built under Mono:
    // these tests follow the tees, which the switcher drives over the same bus.
    public class TeeTests
    {
        class Listener : CommunicationsServerInterface
        {
            public readonly BlockingCollection<XElement> Received = new BlockingCollection<XElement>();
            public override void ProcessXml(Xml p_msg) { Received.Add(XElement.Parse(p_msg.GetDataString())); }
        }

        static string NewName(string kind) { return "test|" + kind + Guid.NewGuid().ToString("N") + ":command"; }

        static XElement Take(Listener listener)
        {
            XElement xml;
            Assert.True(listener.Received.TryTake(out xml, 5000));
            return xml;
        }

        // The tee_mappings element as the switcher sends it (TCHDCommand hands it to SetMappings).
        const string TeeMappings =
            "<tee_mappings>" +
            "<inputs><video><input source='input' index='0'/><input source='ddr' index='0'/><input source='ddr' index='1'/></video>" +
            "<audio><input source='input' index='0'/></audio></inputs>" +
            "<outputs><video><output target='output' index='0'/><output target='record' index='0'/></video>" +
            "<audio><output target='audiomixer' index='0'/></audio></outputs>" +
            "</tee_mappings>";

        [Fact]
        public void TeeGroupMappingFromSwitcherTablesIsSentToTheTee()
        {
            TeeManager.SetMappings(XElement.Parse(TeeMappings));
            string command = NewName("tee");
            using (Listener tee = new Listener())
            using (new Server(command, tee))
            {
                TeeManager manager = new TeeManager(command, NewName("tee_response"), new[] {
                    new TeeGroupDefinition("video", TeeManager.OutputVideoElements.Length, true),
                    new TeeGroupDefinition("audio", TeeManager.OutputAudioElements.Length, false) });

                // The second DDR goes to the recorder: input element 2 to output element 1.
                manager.SetAndSendMapping("video", new TeeSource(TeeSourceType.ddr, 1), new TeeSource(TeeSourceType.record, 0));

                XElement sent = Take(tee);
                Assert.Equal("tee", sent.Name.LocalName);
                XElement[] video = sent.Element("video").Elements("assign").ToArray();
                Assert.Equal(2, video.Length);
                Assert.Equal("0", (string)video[0].Attribute("in"));
                Assert.Equal("2", (string)video[1].Attribute("in"));
                Assert.Equal("1", (string)video[1].Attribute("out"));
                Assert.Equal("true", (string)video[1].Attribute("resend"));

                TeeSource source = manager.GetInputByOutput(new TeeSource(TeeSourceType.record, 0), false);
                Assert.Equal(TeeSourceType.ddr, source.Type);
                Assert.Equal(1, source.Index);

                // Unchanged tees are not sent again, and resend is cleared once sent.
                manager.SendXml(false);
                Assert.False(tee.Received.TryTake(out sent, 300));
                manager.SendXml(true);
                Assert.Null(Take(tee).Element("video").Elements("assign").ElementAt(1).Attribute("resend"));

                // A source the switcher did not list unroutes the output.
                manager.SetAndSendMapping("video", new TeeSource(TeeSourceType.net, 5), new TeeSource(TeeSourceType.record, 0));
                Assert.Equal("-1", (string)Take(tee).Element("video").Elements("assign").ElementAt(1).Attribute("in"));
                Assert.Null(manager.GetInputByOutput(new TeeSource(TeeSourceType.record, 0), false));
            }
        }

        [Fact]
        public void TeeConfigRoutesAndClearsThroughItsXmlServer()
        {
            using (Listener tee = new Listener())
            using (new Server("tee:command", tee))
            {
                TeeConfig config = new TeeConfig();

                config.Route(config.IndexToVidInID_NDI(2), config.IndexToVidOutID_ExtOut(1));
                XElement assign = Take(tee).Element("video").Element("assign");
                Assert.Equal("2", (string)assign.Attribute("in"));
                Assert.Equal("10", (string)assign.Attribute("out"));

                // Only the tee's own range can be cleared: past it nothing is sent.
                config.Clear(TeeOutID_Video.Count);
                config.Clear(TeeInID_Audio.Count);
                config.Clear(TeeOutID_Video.ExtHWOut8);
                Assert.Equal("16", (string)Take(tee).Element("video").Element("remove").Attribute("out"));

                config.SendLatency(3, 0.5, false);
                XElement format = Take(tee).Element("audio").Element("format");
                Assert.Equal("3", (string)format.Attribute("in"));
                Assert.Equal("0.5", (string)format.Attribute("latency"));
            }
        }

        [Fact]
        public void TransitionKindsAfterTheSwitcherNamesKeepValuesOfTheirOwn()
        {
            // A delegated DSK must not read as BACKGROUND_AND_ANIMATION in the transition
            // picker, nor a playlist transition as Fade, nor FTB as a Bin DSK.
            var kinds = new[] { Interfaces.eTransitionTypes.FTB, Interfaces.eTransitionTypes.VI_OVERLAY, Interfaces.eTransitionTypes.BACKGROUND_AND_ANIMATION,
                Interfaces.eTransitionTypes.Overlay, Interfaces.eTransitionTypes.Playlist, Interfaces.eTransitionTypes.Bin, Interfaces.eTransitionTypes.Delegated,
                Interfaces.eTransitionTypes.EFFECT, Interfaces.eTransitionTypes.Fade };
            Assert.Equal(kinds.Length, kinds.Distinct().Count());
        }
    }
}
